// A small stand-in for 2D Toolkit's sprite, text and animator classes, not the toolkit itself: it
// draws nothing and keeps only what the scripts set, so a run can read it back.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1, 1);
}

/// <summary>Keeps playing the clip it was last asked for; Play() plays the clip it has.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clip;
    public bool playing;

    public void Play() { playing = true; }

    public void Play(string name)
    {
        clip = name;
        playing = true;
    }
}

public class tk2dCameraAnchor : Behaviour
{
}
