using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blob of the boss's matter. Its size is its uniform scale; States holds the states it is
/// placed with.
/// </summary>
public class BossMatter : MonoBehaviour
{
	public enum MatterState
	{
		reversePolarity
	}

	public List<MatterState> States = new List<MatterState>();
	public GameObject MoveableUnit;

	public bool GetMatterState(MatterState state)
	{
		return States.Contains(state);
	}

	public float GetSize()
	{
		return transform.localScale.x;
	}

	public void SetSize(float size)
	{
		transform.localScale = new Vector3(size, size, size);
	}
}
