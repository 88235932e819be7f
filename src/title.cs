/*
 * Fades this object's tk2dSprite to transparent when Hide runs, keeping its colour and lowering
 * alpha by 0.05 every 0.01 seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class title : MonoBehaviour
{
	private tk2dSprite sprite;

	public virtual void Start()
	{
		sprite = (tk2dSprite)GetComponent(typeof(tk2dSprite));
	}
	
	public virtual IEnumerator Hide()
	{
		float alpha = 1;
		while(alpha>0)
		{
			alpha -= .05f;
			yield return new WaitForSeconds(0.01f);
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
	}
	
	public virtual void Main()
	{
	}
}
