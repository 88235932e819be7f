/*
 * Runs a one-time intro for an anchored object and its three dot sprites, and stores in the
 * levelsOff PlayerPref that it has played. The first time, GoLeft moves the object to z -80 and
 * waits 1.7 s. It then fades the dots in over about ten 0.01 s steps, disables the camera anchor
 * and plays the attached Animation. Later loads call BeLeft, which jumps straight to local x 0 and
 * world z 0 with opaque dots.
 */
using UnityEngine;
using System.Collections;

public class level40 : MonoBehaviour {

    public tk2dCameraAnchor anchor;
    public tk2dSprite kropka1;
    public tk2dSprite kropka2;
    public tk2dSprite kropka3;

    void Start()
    {
        if (PlayerPrefs.GetInt("levelsOff", 0) == 0)
            StartCoroutine("GoLeft");
        else
            BeLeft();
    }

    public IEnumerator GoLeft()
    {
        transform.position = new Vector3(transform.position.x,transform.position.y,-80);

        yield return new WaitForSeconds(1.7f);

        float alpha = 0;
        while (alpha < 1)
        {
            alpha = alpha + 0.1f;
            yield return new WaitForSeconds(0.01f);
            kropka1.color = new Color(1, 1, 1, alpha);
            kropka2.color = new Color(1, 1, 1, alpha);
            kropka3.color = new Color(1, 1, 1, alpha);
        }
        anchor.enabled = false;
        GetComponent<Animation>().Play();
        PlayerPrefs.SetInt("levelsOff", 1);
    }

    public void BeLeft()
    {
        anchor.enabled = false;

        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        kropka1.color = new Color(1, 1, 1, 1);
        kropka2.color = new Color(1, 1, 1, 1);
        kropka3.color = new Color(1, 1, 1, 1);
    }
}
