/*
 * Spreads signals and deletions through a grid of cable pieces by raycasting from each piece along
 * its configured directions. Hit sends a "Hit" message to cables, switches and antennas in range
 * and starts any hook it reaches. Kick passes a numbered deletion on to its neighbours and fades
 * the piece out once its last delete number is used. Triple pieces have four arm sprites that fade
 * one at a time through TripleKick or all together through FadeOut2. Both raycasting methods
 * briefly move the object to layer 8, then restore the layer saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class CableChecker : MonoBehaviour {
	/// <summary>
	/// Ray directions used by Hit and Kick; TripleKick and the block vectors compare them exactly
	/// against unit axis values, so entries such as (1,0,0) or (0,-1,0) are expected.
	/// </summary>
	public Vector3[] raycastDirection;
	/// <summary>
	/// Delete numbers this piece still answers to; Kick ignores any other number, and the piece
	/// fades out when its last entry is removed.
	/// </summary>
	public List<int> deleteList = new List<int>();
	public bool triple;
	
	private tk2dSprite sprite;
	private bool hitGo;
	private bool checkActive;
	private int layer;
	private bool delete;
	private bool kicked;
	public Transform left;
	public Transform right;
	public Transform up;
	public Transform down;
	/// <summary>
	/// Directions along which Kick does not pass the deletion on, though a Cable hit in that
	/// direction can still receive TripleKick.
	/// </summary>
	public Vector3 blockTriplePieceFade;
	public Vector3 blockTriplePieceFade2;
	public virtual void Start () {
		sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
		layer = gameObject.layer;
	}
	
	public virtual void Update () {
			
	}
	
	public virtual IEnumerator Hit () {
		// checkActive stays set until 0.02 s after the rays, so a Hit that arrives in that window,
		// such as one sent back by a neighbour, casts no rays.
		if(!checkActive) {
		checkActive = true;
			for(var j= 0; j < raycastDirection.Length; j++) {
				RaycastHit hit = new RaycastHit();
				// Moving onto layer 8 while the mask leaves that layer out keeps the ray from
				// hitting this piece's own collider.
				gameObject.layer = 8;
				var layerToIgnore = 1<<8;
				layerToIgnore = ~layerToIgnore;
				if(Physics.Raycast(transform.position, raycastDirection[j], out hit, 25, layerToIgnore)) {
					if((hit.collider.CompareTag("Cable") || hit.collider.CompareTag("Switch") || hit.collider.CompareTag("Antena")) ) {
					hit.collider.gameObject.SendMessageUpwards("Hit", SendMessageOptions.DontRequireReceiver);
					}
					if(hit.collider.CompareTag("Hook")) {
					((HookControl)hit.collider.GetComponent(typeof(HookControl))).Go(gameObject);
					}
				}
				gameObject.layer = layer;
			}
		}
		yield return new WaitForSeconds(0.02f);
		checkActive = false;
	}
	
	/// <summary>
	/// Fades one arm of a triple piece in steps of 0.1 every 0.02 s, then hides it. The arm is the
	/// one facing the kicker: a ray travelling +x arrives on the left arm, and one travelling +y
	/// arrives on the down arm.
	/// </summary>
	public virtual IEnumerator TripleKick (Vector3 direction) {
		if(triple) {
		if(direction.x == 1) {
		float alpha = 1.0f;
				while(alpha > 0) {
					alpha -= 0.1f;
					yield return new WaitForSeconds(0.02f);
					((tk2dSprite)left.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1,alpha);
				}
				left.gameObject.SetActive(false);
				}
				
				if(direction.x == -1) {
				float alpha2 = 1.0f;
				while(alpha2 > 0) {
					alpha2 -= 0.1f;
					yield return new WaitForSeconds(0.02f);
					((tk2dSprite)right.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1,alpha2);
				}
					right.gameObject.SetActive(false);
				}
				if(direction.y == 1) {
				float alpha3 = 1.0f;
				while(alpha3 > 0) {
					alpha3 -= 0.1f;
					yield return new WaitForSeconds(0.02f);
					((tk2dSprite)down.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1,alpha3);
				}
					down.gameObject.SetActive(false);
				}
				if(direction.y == -1) {
				float alpha4 = 1.0f;
				while(alpha4 > 0) {
					alpha4 -= 0.1f;
					yield return new WaitForSeconds(0.02f);
					((tk2dSprite)up.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1,alpha4);
				}
				up.gameObject.SetActive(false);
				}
				}
	}
	
	/// <summary>
	/// Reaches each piece hit within 38 units in each ray direction, then drops the number from
	/// this piece's list.
	/// </summary>
	public virtual void Kick (int deleteNumber) {
		if(deleteList.Contains(deleteNumber) ) {
				for(var a= 0; a < raycastDirection.Length; a++) {
					RaycastHit hit = new RaycastHit();
					gameObject.layer = 8;
					var layerToIgnore = 1<<8;
					layerToIgnore = ~layerToIgnore;
					if(Physics.Raycast(transform.position, raycastDirection[a], out hit, 38, layerToIgnore)) {
				
					if(hit.collider.CompareTag("Cable")) {
						// A piece with only one delete number left also tells the neighbouring
						// cable to fade the arm that faces it.
						if(deleteList.Count == 1) {
						StartCoroutine(((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).TripleKick(raycastDirection[a]));
						}
						if(blockTriplePieceFade != raycastDirection[a] && blockTriplePieceFade2 != raycastDirection[a] ) {
						((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).Kick(deleteNumber);
					}
					}
					if(hit.collider.CompareTag("Switch")){
			
						if(blockTriplePieceFade != raycastDirection[a] && blockTriplePieceFade2 != raycastDirection[a]) {
           			((Switch)hit.collider.GetComponent(typeof(Switch))).Kick(deleteNumber);
						}
						}
							if(hit.collider.CompareTag("Starter")) {
						if(blockTriplePieceFade != raycastDirection[a] && blockTriplePieceFade2 != raycastDirection[a]) {
           			((StartSignal)hit.collider.GetComponent(typeof(StartSignal))).Kick(deleteNumber);
						}
						}
						if(hit.collider.CompareTag("Antena")) {
						if(blockTriplePieceFade != raycastDirection[a] && blockTriplePieceFade2 != raycastDirection[a]) {
           			((Antena)hit.collider.GetComponent(typeof(Antena))).Kick(deleteNumber);
						}
					}
					}
				gameObject.layer = layer;
				}
				
				// Example: with deleteList {2, 5}, Kick(5) leaves {2} and the piece stays; a later
				// Kick(2) finds one entry, removes it and starts the fade.
				if(deleteList.Count > 1 && deleteList.Contains(deleteNumber)) {
				deleteList.Remove(deleteNumber);
				}
				if(deleteList.Count == 1 && deleteList.Contains(deleteNumber)) {
					deleteList.Remove(deleteNumber);
					if(triple) {
					StartCoroutine(FadeOut2());
					
					}else{
					StartCoroutine(FadeOut());
					}
				}
			}
	}
	
	public virtual void Deactivate() {
		gameObject.SetActive(false);
	}
	
	public virtual IEnumerator Wait() {
	yield return new WaitForSeconds(0.01f);
	}
	
		
	public virtual void SetAlpha (float alpha) {
		sprite.color = new Color(1,1,1, alpha);
	}
	
	/// <summary>
	/// Fades the main sprite by 0.1 every 0.02 s, about 0.2 s in all, then deactivates the object.
	/// </summary>
	public virtual IEnumerator FadeOut() {
	float alpha = 1.0f;
	while(alpha > 0) {
		alpha -= 0.1f;
		yield return new WaitForSeconds(0.02f);
		sprite.color = new Color(1,1,1, alpha);
	}
	
	Deactivate();
	}
	
	/// <summary>
	/// Applies the same fade as FadeOut to the four arm sprites as well, so all five vanish
	/// together before the object is deactivated.
	/// </summary>
	public virtual IEnumerator FadeOut2() {
	float alpha = 1.0f;
	while(alpha > 0) {
		alpha -= 0.1f;
		yield return new WaitForSeconds(0.02f);
		sprite.color = new Color(1,1,1, alpha);
		((tk2dSprite)left.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1, alpha);
		((tk2dSprite)right.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1, alpha);
		((tk2dSprite)up.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1, alpha);
		((tk2dSprite)down.GetComponent(typeof(tk2dSprite))).color = new Color(1,1,1, alpha);
		}
		Deactivate();
	}
	public virtual void Main () {}
}
