/*
 * When a HookPart enters this trigger, deactivates it and counts one removal on the parent's
 * HookControl. A part two levels below that parent is hidden alone; for one four levels below, its
 * parent's children and its grandparent are hidden instead.
 */
using UnityEngine;

[System.Serializable]
public class HookPartKiller : MonoBehaviour {

	public virtual void OnTriggerEnter (Collider c)
	{
		if (c.CompareTag("HookPart"))
		{	
			
			if (c.gameObject.transform.parent.parent == transform.parent)
			{
				c.gameObject.SetActive(false);
				((HookControl)transform.parent.GetComponent(typeof(HookControl))).RemovePart();
			}
			
			if (c.gameObject.transform.parent.parent.parent.parent == transform.parent)
			{
				
				for (int i = 0; i < c.gameObject.transform.parent.transform.GetChildCount(); i++)
					{
						c.gameObject.transform.parent.transform.GetChild(i).gameObject.SetActive(false);
					}
				
				c.gameObject.transform.parent.parent.gameObject.SetActive(false);
				((HookControl)transform.parent.GetComponent(typeof(HookControl))).RemovePart();
			}
		}	
	}
}
