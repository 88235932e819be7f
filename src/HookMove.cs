/*
 * Moves its object 2 units along local x each physics step from Hit until StopMove; Hit also
 * records the sender and sets layer 8.
 */
using UnityEngine;

[System.Serializable]
public class HookMove : MonoBehaviour {

	public	bool		go;
	
	public GameObject 		lastCable;
	
	public virtual void Hit (GameObject last)
	{
		lastCable = last;
		gameObject.layer = 8;
		go = true;
	}
		
	
	public virtual void StopMove ()
	{
		go = false;
	}
	
	public virtual void FixedUpdate () 
	{
		if (go == true)
		{
			Vector3 vector = transform.localPosition;
			vector.x += 2;
			transform.localPosition = vector; 
		}
	}
}
