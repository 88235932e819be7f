/*
 * Acts as a rotatable node in a signal network. Hit casts rays along its own direction set and
 * forwards a Hit message to cables, switches and objects named Moving. Kick casts rays along four
 * fixed axes to pass a removal number on to neighbouring pieces. deleteList holds the numbers this
 * node answers to, and when its last entry is kicked away the sprite fades and the object is
 * deactivated. Start must run before Kick, OnPressed or FadeOut, since it sets the sprite, the
 * General reference and the kick directions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Switch : MonoBehaviour
{
	/// <summary>
	/// Directions used by Hit; OnPressed rotates them in place.
	/// </summary>
	public Vector3[] raycastDirection;
	/// <summary>
	/// Removal numbers this node reacts to in Kick; kicking out the last one fades the node out.
	/// </summary>
	public List<int> deleteList = new List<int>();
	private Vector3 vectorHelp;
	private bool hitGo;
	private tk2dSprite sprite;
	private Vector3[] raycastDirectionKick;
	private bool checkActive;
	/// <summary>
	/// Original layer, restored after each ray that temporarily moves the object to layer 8.
	/// </summary>
	private int layer;
	private General general;
	/// <summary>
	/// Kick does not pass the number on in a direction equal to either of these vectors.
	/// </summary>
	public Vector3 blockTriplePieceFade;
	public Vector3 blockTriplePieceFade2;
	
	public virtual void Start()
	{
		sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
		general = (General)GameObject.Find("General").GetComponent(typeof(General));
		layer = gameObject.layer;
		raycastDirectionKick = new Vector3[4];
		raycastDirectionKick[0] = new Vector3(1, 0, 0);
		raycastDirectionKick[1] = new Vector3(-1, 0, 0);
		raycastDirectionKick[2] = new Vector3(0, 1, 0);
		raycastDirectionKick[3] = new Vector3(0, -1, 0);
	}
	public virtual void Update()
	{

	}
	public virtual IEnumerator Hit()
	{
		// A second call within 0.1 seconds of the first skips the raycasts.
		if(checkActive==false)
		{
			checkActive = true;
			for(int i=0; i<raycastDirection.Length; i++)
			{
				RaycastHit hit = new RaycastHit();
				// Moving to layer 8 and masking that layer out keeps the ray from hitting this
				// object's own collider; the layer is restored after each ray.
				gameObject.layer = 8;
				int layerToIgnore = 1 << 8;
				layerToIgnore = ~layerToIgnore;
				if(Physics.Raycast(transform.position, raycastDirection[i], out hit, 25, layerToIgnore))			//If raycast hits anything
				{
					if(hit.collider.CompareTag("Cable") || hit.collider.CompareTag("Switch") || hit.collider.name.Equals("Moving"))
					{
						hit.collider.gameObject.SendMessageUpwards("Hit", gameObject, SendMessageOptions.DontRequireReceiver);
					}				
				}
				gameObject.layer = layer;
			}
		}
		yield return new WaitForSeconds(0.1f);
		checkActive = false;
	
	}
	
	public virtual void Kick(int deleteNumber)
	{
		if(deleteList.Contains(deleteNumber))
		{
			for(int i=0; i<raycastDirectionKick.Length; i++)
			{
				RaycastHit hit = new RaycastHit();
				gameObject.layer = 8;
				int layerToIgnore = 1 << 8;
				layerToIgnore = ~layerToIgnore;
				if(Physics.Raycast(transform.position, raycastDirectionKick[i], out hit, 25, layerToIgnore))			//If raycast hits anything
				{
					if(hit.collider.CompareTag("Cable"))
					{
						// With one number left, the hit cable also gets TripleKick in that
						// direction, even when that direction is blocked below.
						if(deleteList.Count==1)
						{
							StartCoroutine(((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).TripleKick(raycastDirectionKick[i]));
						}
						if(blockTriplePieceFade == raycastDirectionKick[i] || blockTriplePieceFade2 == raycastDirectionKick[i])
						{
						}
						else
						{
							((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).Kick(deleteNumber);
						}
					}
					if(hit.collider.CompareTag("Switch"))
					{
						if(blockTriplePieceFade == raycastDirectionKick[i] || blockTriplePieceFade2 == raycastDirectionKick[i])
						{
						}
						else{
							((Switch)hit.collider.GetComponent(typeof(Switch))).Kick(deleteNumber);
						}
					}
					if(hit.collider.CompareTag("Antena"))
					{
						if(blockTriplePieceFade == raycastDirectionKick[i] || blockTriplePieceFade2 == raycastDirectionKick[i])
						{
						}
						else{
							((Antena)hit.collider.GetComponent(typeof(Antena))).Kick(deleteNumber);
						}
					}
					if(hit.collider.CompareTag("Starter"))
					{
						if(blockTriplePieceFade == raycastDirectionKick[i] || blockTriplePieceFade2 == raycastDirectionKick[i])
						{
						}
						else{
							((StartSignal)hit.collider.GetComponent(typeof(StartSignal))).Kick(deleteNumber);
						}
					}
					
				}
				gameObject.layer = layer;

			}
			// Remove drops only the first match: with [3,3] and kick 3, this branch leaves [3] and
			// the next one empties it and starts FadeOut; with [3,5] only 3 is removed.
			if(deleteList.Count>1 && deleteList.Contains(deleteNumber))
			{
				deleteList.Remove(deleteNumber);
			}
			if(deleteList.Count==1 && deleteList.Contains(deleteNumber))
			{
				deleteList.Remove(deleteNumber);
				StartCoroutine(FadeOut());	
			}
		}
	}
	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
	public virtual IEnumerator Wait()
	{
		yield return new WaitForSeconds(.01f);
	}
	public virtual void OnPressed()
	{
		if(!general.GetEnding())
		{
			for(int i=0; i<raycastDirection.Length; i++)
			{
				vectorHelp = raycastDirection[i];
				// Maps (x,y) to (y,-x), a 90 degree clockwise turn where (1,0) becomes (0,-1); the
				// transform below turns by -90 degrees to match.
				raycastDirection[i].x = vectorHelp.y;
				raycastDirection[i].y = -vectorHelp.x;
			}
			float zAngle = transform.eulerAngles.z-90;
			Vector3 angle = transform.eulerAngles;
			angle.z = zAngle;
			transform.eulerAngles = angle;
		}
	}
	public virtual IEnumerator FadeOut()
	{
		float alpha = 1f;
		// Alpha drops by 0.1 every 0.02 seconds, about ten steps, before the object is
		// deactivated.
		while(alpha>0)
		{
			alpha -= .1f;
			yield return new WaitForSeconds(0.02f);
			sprite.color = new Color(1, 1, 1, alpha);
		}
		Deactivate();
	}
	
	public virtual void Main()
	{
	}
}
