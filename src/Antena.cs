/*
 * Relays two kinds of signal between puzzle pieces by raycasting from the antenna's position. Hit
 * first has the parent AntenasControl hit every sibling antenna. It then casts along the
 * inspector-set raycastDirection and forwards the hit to cables, switches or an object named
 * Moving. Kick does the same through the parent, along four fixed axis directions, and passes the
 * kick number on to cables, switches and the Starter. deleteList holds the kick numbers still
 * pending for this antenna, and when the last one arrives the antenna fades out and is
 * deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Antena : MonoBehaviour {

    public Vector3[] raycastDirection;
    public List<int> deleteList = new List<int>();
    public bool isFront;
    public GameObject antenasControl;
    public GameObject antenasParent;
    public tk2dSpriteAnimator animat;

    private bool blockKick;
    private Vector3 vectorHelp;
    private bool hitGo;
    private tk2dSprite sprite;
    /// <summary>
    /// Filled in Start with +X, -X, +Y and -Y, so Kick probes only along the four axes, whatever
    /// raycastDirection holds.
    /// </summary>
    private Vector3[] raycastDirectionKick;
    private bool checkActive;
    /// <summary>
    /// The object's own layer, saved in Start so each raycast can move the antenna to layer 8 and
    /// then put it back.
    /// </summary>
    private int layer;
    private General general;
    /// <summary>
    /// Kick directions in which the kick number is not passed on to a cable, switch or Starter. The
    /// cable TripleKick in that direction still runs.
    /// </summary>
    public Vector3 blockTriplePieceFade;
    public Vector3 blockTriplePieceFade2;
	
	// Use this for initialization
	void Start () {
        sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
        general = (General)GameObject.Find("General").GetComponent(typeof(General));
        layer = gameObject.layer;
        raycastDirectionKick = new Vector3[4];
        raycastDirectionKick[0] = new Vector3(1, 0, 0);
        raycastDirectionKick[1] = new Vector3(-1, 0, 0);
        raycastDirectionKick[2] = new Vector3(0, 1, 0);
        raycastDirectionKick[3] = new Vector3(0, -1, 0);	   
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool IsFront()
    {
        return isFront;
    }

    public void Hit()
    {
        // AntenasControl.Hit calls Hit on every child antenna, including this one, and the flag
        // stops that call from recursing.
        if (!checkActive)
        {
            checkActive = true;
            ((AntenasControl)GetComponentInParent(typeof(AntenasControl))).Hit();

            
            for (int i = 0; i < raycastDirection.Length; i++)
            {
                RaycastHit hit = new RaycastHit();
                // The antenna sits on layer 8 while the mask leaves out that layer, so each ray
                // skips the antenna's own collider. The layer is restored after every ray.
                gameObject.layer = 8;
                int layerMask = 1 << 8;
                layerMask = ~layerMask;
                if (Physics.Raycast(transform.position, raycastDirection[i], out hit, 25.0f, layerMask))
                {

                    if (hit.collider.CompareTag("Cable") || hit.collider.CompareTag("Switch") || hit.collider.name.Equals("Moving"))
                    {
                        hit.collider.gameObject.SendMessageUpwards("Hit", gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                }
                gameObject.layer = layer;
            }
            
            animat.Play();
            checkActive = false;
        }
    }

    public void Kick(int deleteNumber)
    
    {
        
        ((AntenasControl)GetComponentInParent(typeof(AntenasControl))).Kick(deleteNumber);
        for (int i = 0; i < raycastDirectionKick.Length; i++)
        {
            RaycastHit hit = new RaycastHit();
            gameObject.layer = 8;
            int layerMask = 1 << 8;
            layerMask = ~layerMask;
            if (Physics.Raycast(transform.position, raycastDirectionKick[i], out hit, 25.0f, layerMask))
            {
                if (hit.collider.CompareTag("Cable"))
                {
                    // The cable's TripleKick coroutine for this direction starts only when the
                    // antenna is down to its last kick number.
                    if (deleteList.Count == 1)
                    {
                        StartCoroutine(((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).TripleKick(raycastDirectionKick[i]));
                    }
                    if (blockTriplePieceFade != raycastDirectionKick[i] && blockTriplePieceFade2 != raycastDirectionKick[i])
                    {
                        ((CableChecker)hit.collider.GetComponent(typeof(CableChecker))).Kick(deleteNumber);
                    }
                }
                if (hit.collider.CompareTag("Switch"))
                {
                    if (blockTriplePieceFade != raycastDirectionKick[i] && blockTriplePieceFade2 != raycastDirectionKick[i])
                    {
                        ((Switch)hit.collider.GetComponent(typeof(Switch))).Kick(deleteNumber);
                    }
                }
                if (hit.collider.name.Equals("Starter"))
                {
                    if (blockTriplePieceFade != raycastDirectionKick[i] && blockTriplePieceFade2 != raycastDirectionKick[i])
                    {
                        ((StartSignal)hit.collider.GetComponent(typeof(StartSignal))).Kick(deleteNumber);
                    }
                }
            }
            gameObject.layer = layer;
        }
       
        // For example, with deleteList [2, 5], Kick(2) removes 2 and leaves [5], and the next
        // check fails because 2 is gone. A later Kick(5) finds one matching entry and starts
        // FadeOut.
        if (deleteList.Count > 1 && deleteList.Contains(deleteNumber))
        {
            deleteList.Remove(deleteNumber);
        }
        if (deleteList.Count == 1 && deleteList.Contains(deleteNumber))
        {
            StartCoroutine("FadeOut");
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.01f);
    }

    public void OnPressed()
    {

    }

    public IEnumerator FadeOut()
    {
        // Alpha drops by 0.1 every 0.02 s, so the fade runs about ten steps, roughly 0.2 s, before
        // Deactivate.
        float alpha = 1;
        while (alpha > 0)
        {
            alpha = alpha - 0.1f;
            yield return new WaitForSeconds(0.02f);
            sprite.color = new Color(1, 1, 1, alpha);
        }
        Deactivate();
    }
}
