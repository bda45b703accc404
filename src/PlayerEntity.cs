using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: the main blob, its core and aim, the pieces shot off it, the matter meter and the
/// checkpoints. Sizes are uniform scales; the main blob never goes under MinSize or over MaxSize.
/// </summary>
public class PlayerEntity : MonoBehaviour
{
	public enum PlayerState
	{
		alive,
		dead,
		win
	}

	public PlayerMatter MainBlob;
	public PlayerCore Core;
	public GameObject AimObject;
	public GameObject MatterPrefab;
	public GameObject SpawnEffect;
	public AudioSource CoreAudioSource;
	public List<PlayerCheckpoint> Checkpoints = new List<PlayerCheckpoint>();

	[HideInInspector]
	public List<PlayerMatter> PieceList = new List<PlayerMatter>();

	public float MaxSize = 4;
	public float MinSize = 1;
	public float SizeIncrement = 0.5f;
	public float MaxSpeed = 40;
	public float MoveForce = 100;
	public float ShotSpeed = 60;
	public float RetractSpeed = 60;
	public float DeathDelay = 1;

	PlayerState m_playerState = PlayerState.alive;
	Vector3 m_aimDirection = Vector3.right;

	#region Setters and Getters
	public float GetMaxSize()
	{
		return MaxSize;
	}

	public float GetMinSize()
	{
		return MinSize;
	}

	public float GetSizeIncrement()
	{
		return SizeIncrement;
	}

	public PlayerCore GetMainCore()
	{
		return Core;
	}

	public PlayerState GetPlayerState()
	{
		return m_playerState;
	}

	public void SetPlayerState(PlayerState state)
	{
		m_playerState = state;
	}
	#endregion

	/// <summary>
	/// Shows the matter above the minimum size as a share of MaxSize - MinSize.
	/// </summary>
	public void SetMatterMeter(float matter)
	{
		Core.ProgressBar.GetComponent<UISlider>().sliderValue = matter / (MaxSize - MinSize);
	}

	public void SetEntityText(string text)
	{
		Core.NGUILabel.text = text;
	}

	public void Move(float x, float y, float z)
	{
		MainBlob.rigidbody.AddForce(new Vector3(x, y, z) * MoveForce);
		GameLogic.Singleton.CapVelocity(MainBlob.rigidbody);
	}

	/// <summary>
	/// A stick's y points down, so it is negated: the aim turns AimObject about z to the angle.
	/// </summary>
	public void AimWithController(float x, float y, float z)
	{
		AimObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-y, x) * Mathf.Rad2Deg);
		m_aimDirection = new Vector3(x, -y, 0).normalized;
	}

	/// <summary>
	/// Aims from the centre of the screen at the pointer, whose y points up.
	/// </summary>
	public void AimWithMouse()
	{
		AimWithController(Input.mousePosition.x - Screen.width/2, Screen.height/2 - Input.mousePosition.y, 0);
	}

	public void Mitosis(float amount)
	{
		MitosisInDirection(amount, MainBlob.transform.position, m_aimDirection);
		GameLogic.Singleton.MitosisShotCount++;
	}

	/// <summary>
	/// Shoots a piece of the given size from position along direction, taking no more than the
	/// main blob has above the minimum size.
	/// </summary>
	public void MitosisInDirection(float amount, Vector3 position, Vector3 direction)
	{
		amount = Mathf.Min(amount, MainBlob.GetSize() - MinSize);

		GameObject piece = (GameObject)Instantiate(MatterPrefab, position, Quaternion.identity);
		piece.name = "SubMatter";
		piece.transform.parent = transform;
		PlayerMatter matter = piece.GetComponent<PlayerMatter>();
		matter.SetSize(amount);
		matter.rigidbody.velocity = direction * ShotSpeed;

		MainBlob.SetSize(MainBlob.GetSize() - amount);
		GameLogic.Singleton.AddPiece(matter);
		SetMatterMeter(MainBlob.GetSize() - MinSize);
	}

	public void ReverseMitosis()
	{
		foreach (PlayerMatter piece in PieceList)
		{
			ReverseMitosis(piece);
		}
		GameLogic.Singleton.RetractShotCount++;
	}

	/// <summary>
	/// The piece stops and moves to the main blob each fixed step from now on.
	/// </summary>
	public void ReverseMitosis(PlayerMatter piece)
	{
		piece.SetMatterState(PlayerMatter.MatterState.reverseMitosis, true);
		piece.rigidbody.velocity = Vector3.zero;
	}

	public void Recombine(PlayerMatter piece)
	{
		if (null == piece || piece == MainBlob || GameLogic.Singleton.IsMarkedForDeletion(piece))
		{
			return;
		}

		MainBlob.SetSize(Mathf.Min(MainBlob.GetSize() + piece.GetSize(), MaxSize));
		SetMatterMeter(MainBlob.GetSize() - MinSize);
		GameLogic.Singleton.DestroyMatterSafe(piece);
	}

	/// <summary>
	/// The reached checkpoint with the highest Id, or null when none is reached.
	/// </summary>
	public Transform FindLastCheckPoint()
	{
		PlayerCheckpoint last = null;
		foreach (PlayerCheckpoint point in Checkpoints)
		{
			if (point.checkpoint.GetComponentInChildren<AnimateOnTarget>().IsCheckPointReached() && (null == last || point.Id > last.Id))
			{
				last = point;
			}
		}
		return null == last ? null : last.checkpoint.transform;
	}
}
