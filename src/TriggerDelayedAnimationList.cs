/*
 * Plays a list of legacy animations one after another when the main blob enters, pausing
 * AnimationDelay seconds between them. FixedUpdate waits for the current entry to stop, stops it,
 * and arms a timer. When the timer passes it advances and plays the next; past the end it resets
 * so the trigger can start the list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggerDelayedAnimationList : MonoBehaviour 
{
	private bool m_isPlaying = false;
	public List<Animation> Animations;
	public float AnimationDelay;
	private int m_animationIndex = 0;
	private DateTime m_timer = DateTime.MinValue;

	void FixedUpdate()
	{
		if (this.m_isPlaying) {

			if (this.m_animationIndex < this.Animations.Count) {

				if (this.IsAnimationDone ()) {

					// m_timer at MinValue means no wait is armed yet. Example: three clips with a
					// 1-second delay run clip 0, pause, clip 1, pause, clip 2, pause; the index
					// then reaches 3 and the next step resets.
					if (this.m_animationIndex + 1 <= this.Animations.Count && this.m_timer == DateTime.MinValue) 
					{
						// do wait first and then delay
						if (this.Animations [this.m_animationIndex]) {
							this.Animations [this.m_animationIndex].animation.Stop ();
						}
						this.m_timer = DateTime.Now + TimeSpan.FromSeconds (this.AnimationDelay);
					} 
					else if (this.m_timer < DateTime.Now) {

						this.m_animationIndex++;
						this.PlayAnimationIndex ();
						this.m_timer = DateTime.MinValue;
					}
				}
			} 
			else {
				this.m_animationIndex = 0;
				this.m_timer = DateTime.MinValue;
				this.m_isPlaying = false;
			}
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if (other.name == "MainBlob") 
		{
			// Entries while the sequence runs are only logged.
			if ( !this.m_isPlaying ) 
			{
				Debug.Log("Not already playing");
				this.m_isPlaying = true;
				this.m_animationIndex = 0;
				this.PlayAnimationIndex();
			} 
			else 
			{
				Debug.Log("Already playing");
			}
		}
	}

	private void PlayAnimationIndex()
	{
		// An entry already playing is not restarted; one without a clip is logged, not played, and
		// then counts as done.
		if (this.m_animationIndex < this.Animations.Count && this.Animations [this.m_animationIndex] && !this.Animations [this.m_animationIndex].isPlaying)
		{
			Debug.Log(string.Format("Playing animation: {0} of {1}", this.m_animationIndex, this.Animations.Count));

			if (this.Animations[this.m_animationIndex].clip) 
			{
				this.Animations [this.m_animationIndex].animation.playAutomatically = false;
				this.Animations[this.m_animationIndex].PlayQueued(this.Animations[this.m_animationIndex].clip.name);
			}
			else{
				Debug.Log(string.Format("Clip is missing animation: {0} of {1}", this.m_animationIndex, this.Animations.Count));	
			}
		}
	}

	/// <summary>
	/// A null entry counts as done, so the sequence moves past it.
	/// </summary>
	private bool IsAnimationDone()
	{
		if (this.m_animationIndex < this.Animations.Count && (!this.Animations [this.m_animationIndex] || !this.Animations [this.m_animationIndex].isPlaying)) {
			return true;
		}
		return false;
	}
}
