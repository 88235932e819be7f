/*
 * Pressing reloads the currently loaded scene by its name, restarting the level.
 */
using UnityEngine;

[System.Serializable]
public class RestartLevel : MonoBehaviour {

	// Use this for initialization
	
	public virtual void Start () 
	{
	
	}
	
	public virtual void OnPressed () 
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
}
