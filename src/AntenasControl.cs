/*
 * Passes a Hit or Kick on to every Antena child found at call time. Each child calls back into
 * this component, and the block and blockKick flags make that nested call return at once, so each
 * child is reached once per outer call.
 */
using UnityEngine;

public class AntenasControl : MonoBehaviour {

    public Component[] antenas;
    private bool block;
    private bool blockKick;
	
	// Use this for initialization
	void Start () {
	    
	}

    public void Hit()
    {
        if (!block)
        {
            block = true;
            antenas = gameObject.GetComponentsInChildren(typeof(Antena));
            foreach(Antena antena in antenas)            {
                antena.Hit();
            }
            block = false;
        }
    }

    public void Kick(int deleteNumber)
    {
        if (!blockKick)
        {
            blockKick = true;
            antenas = gameObject.GetComponentsInChildren(typeof(Antena));
            foreach (Antena antena in antenas)
            {
                antena.Kick(deleteNumber);
            }
            blockKick = false;
        }
    }
}
