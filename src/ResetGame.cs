/*
 * Pressing stores level 1 as the saved current level that StartGame loads.
 */
using UnityEngine;

[System.Serializable]
public class ResetGame : MonoBehaviour {

	// Use this for initialization
	
	public virtual void Start () 
	{
	
	}
	
	public virtual void OnPressed () 
	{
		PlayerPrefs.SetInt ("current", 1);
	}
}
