/*
 * Deactivates its game object when Finished is called; Start does nothing.
 */
using UnityEngine;

[System.Serializable]
public class flyingRoomba : MonoBehaviour {
	public virtual void Start () {
	
	}
	
	public virtual void Finished () {
	gameObject.SetActive(false);
	}
	public virtual void Main () {}
}
