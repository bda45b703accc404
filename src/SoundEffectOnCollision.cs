/*
 * Plays a random clip from Clips through the player's core audio source on each collision; a
 * missing or empty array plays nothing.
 */
using System;
using UnityEngine;

public class SoundEffectOnCollision : MonoBehaviour 
{
	public AudioClip[] Clips;

	void OnCollisionEnter( Collision other )
	{
		if (this.Clips == null || this.Clips.Length == 0) 
		{
			return;
		}
		
		int i = UnityEngine.Random.Range(0, this.Clips.Length);
		AudioClip clip = this.Clips[i];
		AudioSource source = GameLogic.Singleton.playerEntity.CoreAudioSource;
		source.PlayOneShot(clip);
	}

}
