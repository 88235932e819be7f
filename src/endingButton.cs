using UnityEngine;

public class endingButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void OnPressed()
    {
        // Loads the scene named "1", the first numbered level.
        Application.LoadLevel("1");
    }
}
