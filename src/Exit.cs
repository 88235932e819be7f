/*
 * Quits the application through the General object, which is found by name in Start.
 */
using UnityEngine;
[System.Serializable]
public class Exit : MonoBehaviour {
	private General general;
	public virtual void Start () {
	general = (General)GameObject.Find("General").GetComponent(typeof(General));
	}
	public virtual void OnPressed () {
		general.Exit();
	}
	public virtual void Main () {}
}
