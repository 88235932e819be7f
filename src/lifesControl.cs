/*
 * Tracks a three-life counter and animates its icons and their container. RemoveLife lowers lifes
 * at once, so GetLife already shows the loss. After 0.2 s it starts RemoveLifeAnim, which shrinks
 * the icon for the new count and clears removing 0.3 s later. While removing is set, further
 * RemoveLife calls are ignored. GoOut and GoIn slide the container cont along x between -30 and 0.
 */
using UnityEngine;
using System.Collections;

public class lifesControl : MonoBehaviour {


    public Transform life1;
    public Transform life2;
    public Transform life3;
    public int lifes = 3;
    public Transform cont;
    public bool removing;
	// Use this for initialization
	void Start () {
	
	}
	
    public IEnumerator RemoveLife()
    {
        if (!removing)
        {
            removing = true;
            lifes--;

            yield return new WaitForSeconds(0.2f);
            StartCoroutine("RemoveLifeAnim");
        }
    }

    public int GetLife()
    {
        return lifes;
    }

    public IEnumerator GoOut()
    {
        // Moves 1 unit every 0.01 s until x is at least 0, with no final snap, so a start of -29.5
        // ends at 0.5.
        while (cont.localPosition.x < 0)
        {
            yield return new WaitForSeconds(0.01f);
            cont.localPosition = new Vector3(cont.localPosition.x + 1, cont.localPosition.y, cont.localPosition.z);
        }
    }

    public IEnumerator GoIn()
    {
        while (cont.localPosition.x > -30)
        {
            yield return new WaitForSeconds(0.01f);
            cont.localPosition = new Vector3(cont.localPosition.x - 1, cont.localPosition.y, cont.localPosition.z);
        }
        cont.localPosition = new Vector3(-30, cont.localPosition.y, cont.localPosition.z);
    }

    public IEnumerator RemoveLifeAnim()
    {
        // Icons go in this order: life2 at 2 lives left, life3 at 1, life1 at 0. Each shrinks by
        // 0.1 on x and y every 0.01 s for about ten steps and is then hidden. Any other count
        // animates nothing but still waits before clearing removing.
        if (lifes == 2)
        {
            float fadeOut = 1;
            while (fadeOut > 0)
            {
                fadeOut -= 0.1f;
                yield return new WaitForSeconds(0.01f);
                life2.localScale = new Vector3(life2.localScale.x-0.1f, life2.localScale.y, life2.localScale.z);
                life2.localScale = new Vector3(life2.localScale.x, life2.localScale.y-0.1f, life2.localScale.z);
            }
            life2.gameObject.SetActive(false);
        }
        else if (lifes == 1)
        {
            float fadeOut = 1;
            while (fadeOut > 0)
            {
                fadeOut -= 0.1f;
                yield return new WaitForSeconds(0.01f);
                life3.localScale = new Vector3(life3.localScale.x - 0.1f, life3.localScale.y, life3.localScale.z);
                life3.localScale = new Vector3(life3.localScale.x, life3.localScale.y - 0.1f, life3.localScale.z);
            }
            life3.gameObject.SetActive(false);
        }
        else if (lifes == 0)
        {
            float fadeOut = 1;
            while (fadeOut > 0)
            {
                fadeOut -= 0.1f;
                yield return new WaitForSeconds(0.01f);
                life1.localScale = new Vector3(life1.localScale.x - 0.1f, life1.localScale.y, life1.localScale.z);
                life1.localScale = new Vector3(life1.localScale.x, life1.localScale.y - 0.1f, life1.localScale.z);
            }
            life1.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.3f);
        removing = false;
    }
}
