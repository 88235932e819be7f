/*
 * Shows the loaded scene's name as its text; ChangeAlpha changes only the text's alpha and keeps
 * its colour.
 */
using UnityEngine;

[System.Serializable]
public class numberControl : MonoBehaviour {

	private tk2dTextMesh		textMesh;

	// Use this for initialization
	
	public virtual void Start () 
	{
		textMesh = (tk2dTextMesh)GetComponent(typeof(tk2dTextMesh));
		textMesh.text = Application.loadedLevelName;
	}

	public virtual void ChangeAlpha (float alpha)
	{
		Color color = textMesh.color;
		color.a = alpha;
		textMesh.color = color;
	}
}
