/*
 * Previous and next level buttons for scenes named by integers, where left marks the previous
 * arrow. Start hides the next arrow while the current level equals the stored max and the game has
 * not ended. It hides the previous arrow on level 1 until the game has ended once.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Arrows : MonoBehaviour {

    public bool left;
    public int maxLevel = 50;
    private AudioControl audioControl;
	// Use this for initialization
	void Start () {
        if (GameObject.Find("MasterAudio") != null)
            audioControl = ((AudioControl)GameObject.Find("MasterAudio").GetComponent(typeof(AudioControl)));
	    if (!left)
        {
            if (PlayerPrefs.GetInt("current") == PlayerPrefs.GetInt("max") && PlayerPrefs.GetInt("ended",0) != 1)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if ((PlayerPrefs.GetInt("ended", 0) == 0) && (Application.loadedLevelName == "1"))
            {
                gameObject.SetActive(false);
            }
        }
	}

    public void OnPressed()
    {
        MasterAudio.StopMixer();
        if (!left)
        {
            // Scene names must parse as integers. Going past maxLevel marks the game ended and
            // wraps to level 1, and going back from level 1 wraps to maxLevel, which is 50 by
            // default.
            if (int.Parse(Application.loadedLevelName) == maxLevel)
            {
                PlayerPrefs.SetInt("ended", 1);
                Application.LoadLevel("1");
            }
            else
                Application.LoadLevel((int.Parse(Application.loadedLevelName)+1).ToString());
        }
        else
        {
            if(Application.loadedLevelName == "1")
                Application.LoadLevel(maxLevel.ToString());
            else
                Application.LoadLevel((int.Parse(Application.loadedLevelName) - 1).ToString());
        }
    }
}
