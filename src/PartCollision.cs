/*
 * On touching a HookPart, sends StopMove up from both that part and this object's parent, ignoring
 * missing receivers.
 */
using UnityEngine;

[System.Serializable]
public class PartCollision : MonoBehaviour {

	public virtual void OnTriggerEnter (Collider c)
	{
		if(c.CompareTag ("HookPart"))
		{
			c.gameObject.SendMessageUpwards("StopMove",SendMessageOptions.DontRequireReceiver);
			transform.parent.gameObject.SendMessageUpwards("StopMove",SendMessageOptions.DontRequireReceiver);
		}
	}
}
