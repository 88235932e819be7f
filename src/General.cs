/*
 * Tracks level progress and handles level completion, restarts and quitting for a numbered scene.
 * Awake stores the scene number as current and raises max when needed. Start counts the hooks and
 * spawns the fader at the camera position. RemoveOneHook fades the scene out and loads the next
 * one when the hook count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
[System.Serializable]
public class General : MonoBehaviour {
	private bool ending;
	private bool restarting;
	public Transform faderPrefab;
	private Transform fader;
	public Transform hooksRoot;
	private int startingHooksNumber;
	private Transform cam;
	private int maxLevel = 50;
	private bool bblock;
	private bool fault;
	private BS bs;
	
	private AudioControl audioControl;
	
	public virtual void Awake () {
		bs = (BS)transform.GetComponent(typeof(BS));
		
		// Scene names must parse as integers, because int.Parse throws otherwise.
		PlayerPrefs.SetInt("current", int.Parse(Application.loadedLevelName));
		
		if(PlayerPrefs.GetInt("current") > PlayerPrefs.GetInt("max")) {
		PlayerPrefs.SetInt("max",PlayerPrefs.GetInt("current"));
		}
		
		cam = Camera.main.transform;
		
	}
	
	public virtual void Start () {
	
	Input.multiTouchEnabled = false;
	
	startingHooksNumber = hooksRoot.childCount;
	fader = Instantiate(faderPrefab, new Vector3(0 + cam.position.x, 0 + cam.position.y, -70), Quaternion.identity);
	if(GameObject.Find("MasterAudio") != null) {
		audioControl = (AudioControl)GameObject.Find("MasterAudio").GetComponent(typeof(AudioControl));
		}
	}
	public virtual void Update () {
	if(Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
			}
	
	public virtual bool GetEnding() {
	return ending;
	}
	
	public virtual IEnumerator RemoveOneHook () {
	startingHooksNumber--;
	// Only the call that brings the count to exactly zero ends the level. Scene 7 then loads scene
	// 8, and scene 50 sets ended and loads ending.
	if(startingHooksNumber == 0) {
	StartCoroutine(((Fader)fader.gameObject.GetComponent(typeof(Fader))).EndScene());
	
	// The one-second wait outlasts the fader's EndScene, which takes about half a second.
	yield return new WaitForSeconds(1);
	if(Application.loadedLevelName == maxLevel.ToString()) {
	MasterAudio.PlaySound("levelFinished");
	PlayerPrefs.SetInt("ended", 1);
	Application.LoadLevel("ending");
	}else {
	MasterAudio.PlaySound("levelFinished");
	Application.LoadLevel((int.Parse(Application.loadedLevelName) + 1 ).ToString());
		}
		
	}
	}
	public virtual void Ending (bool isEnding) {
	ending = isEnding;
	}
	
		public virtual void BlockButton (bool blocked) {
	bblock = blocked;
	 bs.Pressed(blocked);
	 

	}
		public virtual bool GetFault () {
		return fault;
	}
	
	public virtual void SetFault (bool hasFault) {
		fault = hasFault;
	}
	
		public virtual bool IsBBlocked () {
	return bblock;
	}
	
	public virtual IEnumerator RestartLevel () {
		// restarting is not cleared here, so only the first call reloads the scene. Setting
		// restart to 1 makes the new Fader skip the level number.
		if(!restarting) {
		restarting = true;
		yield return new WaitForSeconds(0.5f);
			StartCoroutine(((Fader)fader.gameObject.GetComponent(typeof(Fader))).EndScene());
			yield return new WaitForSeconds(1);	
			PlayerPrefs.SetInt("restart", 1);
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	
	public virtual void Exit () {
		Application.Quit();
		}
	
	public virtual void Main () {}
}
