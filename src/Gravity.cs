using UnityEngine;

/// <summary>
/// A gravity field: every body with a rigidbody staying in its trigger is pushed up by Amount, or
/// down when Amount is negative.
/// </summary>
public class Gravity : MonoBehaviour
{
	public float Amount = 500;

	void OnTriggerStay(Collider other)
	{
		if (other.rigidbody)
		{
			other.rigidbody.AddForce(Vector3.up * Amount);
		}
	}
}
