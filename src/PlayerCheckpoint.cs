/*
 * Serializable pairing of an integer id with a checkpoint object.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCheckpoint {

	public int Id;
	public GameObject checkpoint;
}
