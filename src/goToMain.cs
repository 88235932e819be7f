/*
 * On start, loads the scene named after the stored current level, defaulting to 1.
 */
using UnityEngine;
[System.Serializable]
public class goToMain : MonoBehaviour {
	public virtual void Start () {
	Application.LoadLevel(PlayerPrefs.GetInt("current", 1).ToString());
	}
	
	public virtual void Update () {
	
	}
	public virtual void Main () {}
}
