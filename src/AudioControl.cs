/*
 * Coroutines that play the fail sound through MasterAudio. The shared block flag makes any call
 * within 0.05 s of an earlier one, from either method, play nothing.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class AudioControl : MonoBehaviour {

    private bool block;
	// Use this for initialization
	void Start () {
	
	}

    public IEnumerator PlayEnder()
    {
        if (!block)
        {
            block = true;
            MasterAudio.PlaySound("fail");
            yield return new WaitForSeconds(0.05f);
            block = false;
        }
    }

    public IEnumerator PlayClickUp()
    {
        if (!block)
        {
            block = true;
            MasterAudio.PlaySound("fail");
            yield return new WaitForSeconds(0.05f);
            block = false;
        }
    }
}
