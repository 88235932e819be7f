/*
 * Fades its sprite from opaque to clear by 0.01 every 0.02 s on start, about two seconds; EndScene
 * fades it back in by 0.04 per step.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class fader2 : MonoBehaviour {
private tk2dSprite sprite;
public virtual void Awake () {
	sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
}
	public virtual void Start () {
		StartCoroutine(StartScene());
	}
	
	public virtual IEnumerator StartScene() {
		
		float alpha = 1.0f;
		while(alpha > 0) {
		alpha -= 0.01f;
		yield return new WaitForSeconds(0.02f);
		sprite.color = new Color(1,1,1, alpha);
		}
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
