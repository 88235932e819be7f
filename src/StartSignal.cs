/*
 * When pressed while General has buttons unblocked, casts rays up to 25 units in each configured
 * direction and sends Hit to any object tagged Cable, or named Moving, that a ray strikes. Kick
 * removes entries from deleteList; when the last one goes, the sprite fades and the object is
 * deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StartSignal : MonoBehaviour {

	public Vector3[]		raycastDirection;
	public List<int>		deleteList = new List<int>();
	private tk2dSprite 		sprite;
	private	bool			hitGo;
	private	bool			checkActive;
	private int				layer;
	private General			general;
	
	// Use this for initialization
	
	public virtual void Start () 
	{
		layer = gameObject.layer;
		sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
		general = (General)GameObject.Find("General").GetComponent(typeof(General));
	}
	
	public virtual void Update()
	{
		// Draws each direction in the scene view as a debug aid.
		for(int i=0;i<raycastDirection.Length;i++)
		{
			Debug.DrawRay (transform.position, 
					transform.TransformDirection (raycastDirection[i]*25),
					Color.red);
		}
	}
		
	public virtual void Trigger () 
	{
		for(int i=0;i<raycastDirection.Length;i++)
		{
			RaycastHit hit;
			hit = new RaycastHit();
			// Its own layer is set to 8 and mask ~256 excludes layer 8, so rays skip this object
			// and any hook already hit; the original layer is restored after the loop.
			gameObject.layer = 8;
			int mask = 256;
			mask = ~mask;
			if( Physics.Raycast(transform.position, raycastDirection[i], out hit, 25, mask))  
			{
				if(hit.collider.CompareTag("Cable") || hit.collider.name.Equals("Moving"))
				{
					hit.collider.gameObject.SendMessageUpwards("Hit", gameObject);
				}
			}
		}
		gameObject.layer = layer;
	}
	
	public virtual void Kick (int deleteNumber)
	{
		if (deleteList.Contains (deleteNumber))
		{
			print ("starter kill");
			// With entries 3 and 5, Kick(3) removes 3 and leaves 5; only kicking the sole
			// remaining entry removes it and starts the fade.
			if ( deleteList.Count > 1 && deleteList.Contains (deleteNumber))
				deleteList.Remove(deleteNumber);
			if (deleteList.Count == 1 && deleteList.Contains (deleteNumber))
			{
				deleteList.Remove(deleteNumber);
				StartCoroutine (FadeOut());
			}
			
		}
		
	}
			
	
	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void OnPressed () 
	{
		if (general.IsBBlocked () == false)
			Trigger();
	}
	
	public virtual IEnumerator FadeOut()
	{	
		float alpha = 1;
		
		while (alpha > 0)
		{
			alpha -= 0.1f;
			yield return new WaitForSeconds (0.02f);
			sprite.color = new Color (1,1,1,alpha);
		}
		
		
		Deactivate();
	}
}
