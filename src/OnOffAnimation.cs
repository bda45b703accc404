/*
 * Cycles a legacy Animation between a hide clip and a show clip, toggling a collider with it.
 * After StartDelay seconds, a 0.2-second poll starts hiding, waits RangeOff seconds, then starts
 * showing and waits RangeOn seconds, repeating. Each phase begins only when no clip is still
 * playing. TurnOn and TurnOff play a clip at once or after a delay without changing the cycle's
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnOffAnimation : MonoBehaviour 
{
	private Animation m_animation;
	public Collider ColliderObj;
	public float StartDelay;
	public float RangeOn = 1.0f;
	public float RangeOff = 2.0f;

	private bool m_isAlwaysOn = false;
	private bool m_isDelayOff = false;
	private bool m_showOnState = false;
	private bool m_showOffState = false;
	private List<AnimationState> m_animList = new List<AnimationState>();	// 0 - hide, 1 - show

	public bool ForceFireOffStart;
	public bool IgnoreColliders = false;

	void Start()
	{
		this.CancelInvoke ();
		this.m_animation = this.GetComponent<Animation> ();

		// Without an Animation component nothing is set up and Monitor never runs.
		if (this.m_animation == null) {
			return;	
		}

		foreach ( AnimationState anim in this.m_animation) {
			this.m_animList.Add (anim);
		}

		// Both ranges at -1 skip the cycle; Monitor still runs but never starts a phase, because
		// m_isDelayOff stays false.
		if (this.RangeOn == -1.0f && this.RangeOff == -1.0f) {
			this.m_isAlwaysOn = true;
		}

		if (!this.m_isAlwaysOn && !this.ForceFireOffStart) {
			this.StartCoroutine("startDelay");
		}

		// Forced off: the hide clip plays once and both flags stay false, so the object stays
		// hidden until TurnOn or a delayed show.
		if (!this.m_isAlwaysOn && this.ForceFireOffStart) {
			this.PlayAnimationHide();
			this.m_showOnState = false;
			this.m_showOffState = false;
		}

		this.InvokeRepeating ("Monitor", 0.2f, 0.2f);
	}

	IEnumerator startDelay()
	{
		yield return new WaitForSeconds(StartDelay);
		this.m_isDelayOff = true;
		this.m_showOffState = true;
	}

	void Monitor()
	{
		// Each flag is cleared as its coroutine starts, so later polls do not start the same phase
		// again while it waits.
		if (this.m_isDelayOff && this.m_showOnState && !this.m_animation.isPlaying) 
		{
			this.StartCoroutine("ShowBurnerForSeconds");
			this.m_showOnState = false;
		}

		if (this.m_isDelayOff && this.m_showOffState && !this.m_animation.isPlaying) 
		{
			this.StartCoroutine("HideBurnerForSeconds");
			this.m_showOffState = false;
		}
	}

	IEnumerator ShowBurnerForSeconds()
	{
		this.PlayAnimationShow();
		yield return new WaitForSeconds(this.RangeOn);
		this.m_showOnState = false;
		this.m_showOffState = true;
	}
	
	IEnumerator HideBurnerForSeconds()
	{
		this.PlayAnimationHide();
		yield return new WaitForSeconds(this.RangeOff);
		this.m_showOffState = false;
		this.m_showOnState = true;
	}

	private void PlayAnimationHide()
	{
		if( !this.IgnoreColliders )
		{
			this.ColliderObj.gameObject.SetActive( false );
		}
		// Indices 0 and 1 follow the Animation's own state order, so the component needs at least
		// two clips.
		this.m_animation.Play( this.m_animList[0].name );
	}

	private void PlayAnimationShow()
	{
		if( !this.IgnoreColliders )
		{
			this.ColliderObj.gameObject.SetActive( true );
		}
		this.m_animation.Play( this.m_animList[1].name );
	}

	public void TurnOnWhenExpires( float t )
	{
		this.StartCoroutine( this.ShowAfterSeconds( t ) );
	}

	public void TurnOn()
	{
		this.PlayAnimationShow();
	}
	
	public void TurnOffWhenExpires( float t )
	{
		this.StartCoroutine( this.HideAfterSeconds( t ) );
	}
	
	public void TurnOff()
	{
		this.PlayAnimationHide();
	}
	
	IEnumerator ShowAfterSeconds( float t )
	{
		yield return new WaitForSeconds( t );
		this.PlayAnimationShow();
	}

	IEnumerator HideAfterSeconds( float t )
	{
		yield return new WaitForSeconds( t );
		this.PlayAnimationHide();
	}
}
