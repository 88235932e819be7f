/*
 * Creates a fader at start and plays the title sound; pressing runs the fader's EndScene, waits
 * one second, then loads the saved current level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartGame : MonoBehaviour {

	public Transform		faderPrefab;
	private Transform 		fader;
	// Use this for initialization
	
	public virtual void Start () 
	{
		fader = Transform.Instantiate(faderPrefab, new Vector3(0,-20), Quaternion.identity);
		DarkTonic.MasterAudio.MasterAudio.PlaySound ("t1");
	}
	
	public virtual IEnumerator OnPressed () 
	{
		StartCoroutine ((( fader2)fader.gameObject.GetComponent(typeof( fader2)))	.EndScene());
		yield return new WaitForSeconds(1);
		// Scene names are numbers: a saved current of 7 loads scene 7, and a missing key loads 1.
		Application.LoadLevel(PlayerPrefs.GetInt ("current", 1).ToString());
	}
}
