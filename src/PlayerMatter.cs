using UnityEngine;

/// <summary>
/// A blob of the player's matter: the main blob, or a piece shot off it that sticks where it lands
/// and, once drawn back, moves to the main blob and recombines with it. Its size is its uniform
/// scale.
/// </summary>
public class PlayerMatter : MonoBehaviour
{
	public enum MatterState
	{
		reverseMitosis = 1,
		reversePolarity = 2,
		inhibited = 4
	}

	/// <summary>
	/// The body with a rigidbody that this piece stuck to; the core's pull moves it.
	/// </summary>
	[HideInInspector]
	public GameObject MoveableUnit;

	int m_matterState = 0;

	public bool GetMatterState(MatterState state)
	{
		return (m_matterState & (int)state) != 0;
	}

	public void SetMatterState(MatterState state, bool value)
	{
		if (value)
		{
			m_matterState |= (int)state;
		}
		else
		{
			m_matterState &= ~(int)state;
		}
	}

	public float GetSize()
	{
		return transform.localScale.x;
	}

	public void SetSize(float size)
	{
		transform.localScale = new Vector3(size, size, size);
	}

	void FixedUpdate()
	{
		if (GetMatterState(MatterState.reverseMitosis))
		{
			PlayerEntity player = GameLogic.Singleton.playerEntity;
			Vector3 target = player.MainBlob.transform.position;
			transform.position = Vector3.MoveTowards(transform.position, target, player.RetractSpeed * Time.fixedDeltaTime);
			if (transform.position == target)
			{
				player.Recombine(this);
			}
		}
	}

	void OnCollisionEnter(Collision other)
	{
		// A piece sticks where it lands, unless it is being drawn back.
		if (!name.Equals("MainBlob") && !GetMatterState(MatterState.reverseMitosis))
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
			if (other.rigidbody)
			{
				MoveableUnit = other.gameObject;
			}
		}
	}

	/// <summary>
	/// The main blob dies on a Death trigger, wins on Finish and picks up a Collectable. A piece
	/// caught in a reverse polarity field repels the main blob from then on.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (!name.Equals("MainBlob"))
		{
			if (other.GetComponent<ReversePolarity>())
			{
				SetMatterState(MatterState.reversePolarity, true);
			}
			return;
		}

		GameLogic logic = GameLogic.Singleton;
		PlayerEntity player = logic.playerEntity;
		if (other.tag.Equals("Death"))
		{
			if (player.GetPlayerState() == PlayerEntity.PlayerState.alive)
			{
				logic.IncrementDeaths();
				PlayerCore core = player.GetMainCore();
				core.AimPivot.SetActive(false);
				core.Influence.SetActive(false);
				core.ProgressBar.SetActive(false);
				core.gameObject.SetActive(false);
				// Started on GameLogic, since a coroutine on this hidden blob would stop.
				logic.StartCoroutine(logic.MenuPopupDelay(player.DeathDelay));
				gameObject.SetActive(false);
			}
		}
		else if (other.tag.Equals("Finish"))
		{
			player.SetPlayerState(PlayerEntity.PlayerState.win);
			logic.GameState = GameLogic.GameStates.PopupMenu;
		}
		else if (other.tag.Equals("Collectable"))
		{
			logic.Collectable = other.gameObject;
			logic.CollectableFound = true;
			logic.IncrementCoinScore();
			PlayerPrefs.SetInt(string.Format("Collectable_{0}", Application.loadedLevelName), 1);
			PlayerPrefs.Save();
			other.gameObject.SetActive(false);
			LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.COLLECTABLE);
		}
	}
}
