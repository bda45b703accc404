/*
 * Splits the main blob when it hits this object, sending the size above the player's minimum
 * toward grateTarget. The blob is then launched upward at MaxSpeed and capped. Gizmos draw the
 * target line and a 60-unit direction ray.
 */
using UnityEngine;

public class SeparateMatter : MonoBehaviour 
{
	public Transform grateTarget;

	void OnCollisionEnter( Collision other )
	{
		if (other.transform.name.Equals("MainBlob")) 
		{
			PlayerEntity e = GameLogic.Singleton.playerEntity;

			// Example: size 5 and minimum 2 give delta 3; at the minimum no split happens, but the
			// launch still does.
			float delta = e.MainBlob.GetSize() - e.GetMinSize();

			if (delta > 0) 
			{
				Vector3 direction = (this.grateTarget.position - this.transform.position).normalized;
				e.MitosisInDirection(delta, this.transform.position, direction);
			}

			other.rigidbody.AddForce( 0, e.MaxSpeed, 0, ForceMode.VelocityChange );
			GameLogic.Singleton.CapVelocity( other.rigidbody );
		}
	}

	void OnDrawGizmos()
	{
		if (this.grateTarget) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine( this.transform.position, this.grateTarget.position );

			Vector3 direction = (this.grateTarget.position - this.transform.position).normalized;
			Gizmos.color = Color.red;
			Gizmos.DrawLine( this.transform.position, this.transform.position + (direction*60.0f) );

			Gizmos.color = Color.white;
		}
	}
}
