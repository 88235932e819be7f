/*
 * Pressing loads the scene after the saved current level; a missing key reads 0, which loads scene
 * 1.
 */
using UnityEngine;

[System.Serializable]
public class rightTest : MonoBehaviour {

	// Use this for initialization
	
	public virtual void Start () 
	{
	
	}
	
	public virtual void OnPressed () 
	{
		Application.LoadLevel((PlayerPrefs.GetInt ("current")+1).ToString());
	}
}
