/*
 * Covers each level with a sprite that fades away at the start and fades back in before a scene
 * change. On a normal level entry it first flashes the level number through nC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Fader : MonoBehaviour {
private tk2dSprite sprite;
public numberControl nC;
private BoxCollider box;
public virtual void Awake () {
	box = (BoxCollider)transform.GetComponent(typeof(BoxCollider));
	sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
}
	public virtual void Start () {
		StartCoroutine(StartScene());
	}
	
	public virtual IEnumerator StartScene() {
		
		// restart defaults to 1 when unset. RestartLevel stores 1 and this coroutine stores 0, so
		// the number shows only after a level change and never in scene 1.
		if(PlayerPrefs.GetInt("restart", 1) == 0 && Application.loadedLevelName != "1") {
		float alpha = 0.0f;
		while(alpha < 1) {
		alpha += 0.2f;
		yield return new WaitForSeconds(0.02f);
		nC.ChangeAlpha(alpha);
			}
			yield return new WaitForSeconds(0.5f);
		alpha = 1.0f;
				while(alpha > 0) {
		alpha -= 0.08f;
		yield return new WaitForSeconds(0.02f);
		nC.ChangeAlpha(alpha);
			}
			}
		
		// Scene 40 holds the overlay for 3 s unless levelsOff is nonzero.
		if(Application.loadedLevelName == "40") {
			if(PlayerPrefs.GetInt("levelsOff") == 0) {
			yield return new WaitForSeconds(3);
			}else {
			yield return new WaitForSeconds(0.5f);
			
			}
		}else {
		yield return new WaitForSeconds(0.5f);
		}
		
		float alpha2 = 1.0f;
		while(alpha2 > 0) {
		alpha2 -= 0.04f;
		yield return new WaitForSeconds(0.02f);
		sprite.color = new Color(1,1,1, alpha2);
		// At 0.04 per step the overlay clears in about 25 steps; the collider turns off once the
		// sprite is half transparent.
		if(alpha2 <= 0.5f) {
			box.enabled = false;
		}
		}
		PlayerPrefs.SetInt("restart", 0);
	}
	
	public virtual IEnumerator EndScene() {
		float alpha = 0.0f;
		while(alpha < 1) {
		alpha += 0.04f;
		yield return new WaitForSeconds(0.02f);
		sprite.color = new Color(1,1,1, alpha);
		}
	}
	public virtual void Main () {}
}
