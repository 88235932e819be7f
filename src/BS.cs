using UnityEngine;

[System.Serializable]
public class BS : MonoBehaviour {
	public tk2dSprite button;
	
	/// <summary>
	/// Shows the start button held down, greyed, while General blocks it, and white again after.
	/// </summary>
	public virtual void Pressed (bool pressed) {
	if(pressed) {
		button.color = new Color(0.5f,0.5f,0.5f,1);
		}else {
		button.color = new Color(1,1,1,1);
		}
	}
}
