using UnityEngine;

/// <summary>
/// The boss, reachable through Singleton: its main blob, which takes in the matter its core
/// merges, and its aim. The main blob goes back to its starting size on reset.
/// </summary>
public class BossEntity : MonoBehaviour
{
	public BossMatter MainBlob;
	public GameObject AimObject;
	public float MaxSize = 4;

	float m_startSize;

	static BossEntity m_instance = null;
	public static BossEntity Singleton
	{
		get
		{
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
		m_startSize = MainBlob.GetSize();
	}

	public void ResetBossState(Vector3 position)
	{
		MainBlob.transform.position = position;
		MainBlob.SetSize(m_startSize);
		MainBlob.rigidbody.velocity = Vector3.zero;
	}

	public void Recombine(BossMatter piece)
	{
		if (null == piece || piece == MainBlob)
		{
			return;
		}

		MainBlob.SetSize(Mathf.Min(MainBlob.GetSize() + piece.GetSize(), MaxSize));
		// Hidden at once so it merges only once before it is destroyed.
		piece.gameObject.SetActive(false);
		Destroy(piece.gameObject);
	}
}
