/*
 * Drives one hook: after Go, FixedUpdate pushes movingPart along x each physics step until
 * RemovePart has counted off every child part, then the bar closes, the linked cable is kicked and
 * General removes the hook. A StopMove message instead spends a life and shakes the hook back to
 * its start, or, with no lives left, ends the level and restarts it. The go, moving and isPlaying
 * flags and the looped sound handle are shared between FixedUpdate and the coroutines, and
 * General's fault and ending states gate each step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HookControl : MonoBehaviour {

	private bool go;
	/// <summary>
	/// When true, StopMove starts neither EndLive nor EndAnimation.
	/// </summary>
	public bool	neverEnder;
	public Transform movingPart;
	public tk2dSpriteAnimator	hiderAnimator;
	private General				general;
	/// <summary>
	/// Passed to the CableChecker Kick on lastCable once all parts are gone.
	/// </summary>
	public	int					deleteNumber;
	/// <summary>
	/// Selects the Cross variants of the hider bar animations.
	/// </summary>
	public	bool				cross;
	/// <summary>
	/// Latch so the all-parts-removed branch in FixedUpdate runs only once; StopMove clears it.
	/// </summary>
	private bool				moving;
	private GameObject 			lastCable;
	private int					numberOfElements;
	/// <summary>
	/// Keeps Go from replaying the opening animation until EndLive resets it.
	/// </summary>
	private bool				isPlaying;
	private	int					startingNumberOfElements;
	/// <summary>
	/// True moves startingNumberOfElements/tweensValue per step; false moves a fixed 5.
	/// </summary>
	public	bool				tweens;
	public	float				tweensValue = 1.5f;
	/// <summary>
	/// Handle of the looping roll sound; null means none is playing, so Go starts one.
	/// </summary>
	private DarkTonic.MasterAudio.PlaySoundResult looped;
	public	title				tit;
	
	private float				startingPosition;
	private GameObject			killer;
	private	lifesControl		lifesCont;
	private AudioControl		audioControl;
	private	float				animationRate = 20;
	
	// Use this for initialization
	public virtual void Start () 
	{
		general = (General)GameObject.Find("General").GetComponent(typeof(General));
		if (GameObject.Find("Lifes") != null)
			lifesCont = (lifesControl)GameObject.Find("Lifes").GetComponent(typeof(lifesControl));
		numberOfElements = movingPart.childCount;
		startingNumberOfElements = numberOfElements;
		
		// Saved so EndLive can return movingPart exactly to it.
		startingPosition = movingPart.localPosition.x;
		if (GameObject.Find("MasterAudio") != null)
			audioControl = (AudioControl)GameObject.Find("MasterAudio").GetComponent(typeof(AudioControl));
		
	}
	
	public virtual void Go (GameObject last) 
	{ 
		// The scene name must parse as an integer or Parse throws; from level 40 on, buttons stay
		// blocked while the hook runs.
		if (System.Int32.Parse(Application.loadedLevelName) >= 40)
			general.BlockButton (true);
		
		if (looped == null && audioControl != null)
			looped = DarkTonic.MasterAudio.MasterAudio.PlaySound ("roll");
		
		lastCable = last;
		go = true; 
		if (isPlaying == false)
		{
			isPlaying = true;
			if (cross == true)
				hiderAnimator.Play("BarOpenCross");
			else
				hiderAnimator.Play("BarOpen");
		}
	}
	
	public virtual void FixedUpdate () 
	{
		if (general.GetEnding () == false)
		{
			if (go == true)
			{
				if (general.GetFault () == true) 
				{
					go = false;
					// A fault raised while moving stops the push and retracts the hook.
					StartCoroutine (EndLive());
				}
				
				else
				{
				if (tweens == true)
				{
					Vector3 position = movingPart.localPosition;
					// The int count divided by a float gives a float step, e.g. 6 parts with the
					// default 1.5 advance 4 units per physics step.
					position.x += startingNumberOfElements/tweensValue;
					movingPart.localPosition = position;
				}
				else
				{
					Vector3 position = movingPart.localPosition;
					position.x += 5;
					movingPart.localPosition = position;
				}
			}
			}
			
			if (numberOfElements == 1 && moving == true && looped != null)
			{
				looped.ActingVariation.Pause ();
				looped.ActingVariation.Stop (false);
			}
			
			// Runs once when the last part is removed; go is cleared so movement stops before the
			// close-out.
			if (numberOfElements == 0 && moving == false)
			{
				moving = true;
				go = false;
				StartCoroutine(EndHideBar());
				((CableChecker)lastCable.GetComponent(typeof(CableChecker))).Kick(deleteNumber);
				if (tit != null)
					StartCoroutine (tit.Hide ());
			}
		}
		
		else
		{
			// While General reports the ending, the loop is silenced on every step.
			if (looped != null)
			{
				looped.ActingVariation.Pause ();
				looped.ActingVariation.Stop (false);
			}
		}
		
	}
	
	public virtual IEnumerator EndHideBar()
	{
		if (looped != null)
		{
			looped.ActingVariation.Pause ();
			looped.ActingVariation.Stop (false);
		}
		
		DarkTonic.MasterAudio.MasterAudio.PlaySound ("rollend");
		
		if (cross == true)
			hiderAnimator.Play("BarCloseCross");
		else
			hiderAnimator.Play("BarClose");
		
		// Fades the hider sprite by 0.1 every 0.02 s, about ten steps, before the hook is removed
		// and buttons are unblocked.
		float alpha = 1;
		
		while (alpha > 0)
		{
			alpha -= 0.1f;
			yield return new WaitForSeconds (0.02f);
			((tk2dSprite)hiderAnimator.gameObject.GetComponent (typeof(tk2dSprite))).color = new Color (1,1,1,alpha);
		}
		
		StartCoroutine (general.RemoveOneHook());
		general.BlockButton (false);
	}
	
	public virtual void RemovePart ()
	{
		numberOfElements--;
	}
	
	public virtual void StopMove ()
	{
		// lifesCont is assigned only when a Lifes object exists, so this needs one in the scene.
		if (lifesCont.GetLife() > 0)
		{
			StartCoroutine (lifesCont.RemoveLife());
			general.SetFault(true);
			general.BlockButton (true);
			
			moving = false;
				
			// Checked before go is cleared, so only a hook that was still moving plays the
			// animation.
			if (go == true && neverEnder == false)
					StartCoroutine (EndLive ());
			
			go = false;
		}
		
		else
		{
			general.Ending (true);
			general.BlockButton (true);
			
			moving = false;
				
			if (go == true && neverEnder == false)
				{
				StartCoroutine (EndAnimation());
				}
			
			go = false;
			StartCoroutine (general.RestartLevel());
		}	
	}
	
	public virtual IEnumerator EndLive()
	{
		float value1 = 2;
		
		if (looped != null)
		{
			looped.ActingVariation.Pause ();
			looped.ActingVariation.Stop (false);
			// Cleared so the next Go starts a fresh roll loop.
			looped = null;
		}
		
		if (audioControl != null)
			StartCoroutine (audioControl.PlayEnder ());	
		
		if (cross == true)
			hiderAnimator.Play("BarOpenCross");
		else
			hiderAnimator.Play("BarOpen");
		
		yield return  new WaitForSeconds(0.01f);
		
		// Two loops of four 0.02 s steps move -2 and then +2 each time, a shake of 8 units with no
		// net change.
		while (value1 > 0)
		{		
			value1 -= 0.5f;
			yield return new WaitForSeconds(0.02f);
			Vector3 vector = movingPart.localPosition;
			vector.x -= 2f;
			movingPart.localPosition = vector;
		}
		
		while (value1 < 2)
		{		
			value1 += 0.5f;
			yield return new WaitForSeconds(0.02f);
			Vector3 vector = movingPart.localPosition;
			vector.x += 2f;
			movingPart.localPosition = vector;
		}
		
		// Retracts 8 units per step until at or left of the start, then snaps exactly to it, since
		// the last step can overshoot.
		while (movingPart.localPosition.x > startingPosition)
		{
			yield return new WaitForSeconds(0.02f);
			Vector3 vector = movingPart.localPosition;
			vector.x -= 8;
			movingPart.localPosition = vector;
		}
		
		Vector3 start = movingPart.localPosition;
		start.x = startingPosition;
		movingPart.localPosition = start;
		hiderAnimator.Play("BarBack");
		isPlaying = false;
		general.SetFault(false);
		general.BlockButton(false);
	}
	
	/// <summary>
	/// Same shake as EndLive, without retracting or resetting state; StopMove uses it when no lives
	/// remain.
	/// </summary>
	public virtual IEnumerator EndAnimation()
	{
		float value1 = 2;
		
		if (audioControl != null)
			StartCoroutine (audioControl.PlayEnder ());
		
		if (cross == true)
			hiderAnimator.Play("BarOpenCross");
		else
			hiderAnimator.Play("BarOpen");
		
		yield return  new WaitForSeconds(0.01f);
		
		while (value1 > 0)
		{		
			value1 -= 0.5f;
			yield return new WaitForSeconds(0.02f);
			Vector3 vector = movingPart.localPosition;
			vector.x -= 2f;
			movingPart.localPosition = vector;
		}
		
		while (value1 < 2)
		{		
			value1 += 0.5f;
			yield return new WaitForSeconds(0.02f);
			Vector3 vector = movingPart.localPosition;
			vector.x += 2f;
			movingPart.localPosition = vector;
		}
		
		if (audioControl != null)
			StartCoroutine (audioControl.PlayEnder ());
		
		
	}
}
