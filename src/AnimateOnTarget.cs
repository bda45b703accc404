using UnityEngine;

/// <summary>
/// A checkpoint: reached the first time the main blob enters it, which plays its animation, if it
/// has one, and raises CHECKPOINT_PASS.
/// </summary>
public class AnimateOnTarget : MonoBehaviour
{
	bool m_checkPointReached = false;

	public bool IsCheckPointReached()
	{
		return m_checkPointReached;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!m_checkPointReached && other.name.Equals("MainBlob"))
		{
			m_checkPointReached = true;
			if (animation)
			{
				animation.Play();
			}
			LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.CHECKPOINT_PASS);
		}
	}
}
