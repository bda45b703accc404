/*
 * Each frame steers the object sideways toward the horizontal input axis times Speed. The velocity
 * change is applied instantly, capped at MaxVelocityChange, and y and z are left alone.
 */
using UnityEngine;

public class GA_ExampleController : MonoBehaviour
{
	public float Speed = 1f;
	public float MaxVelocityChange = 10f;
	
	void Update ()
	{
		Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
		targetVelocity *= Speed;
		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = targetVelocity - velocity;  
		velocityChange.x = Mathf.Clamp(velocityChange.x, -MaxVelocityChange, MaxVelocityChange);
		velocityChange.y = 0;
		velocityChange.z = 0;
		this.rigidbody.AddForce(velocityChange, ForceMode.VelocityChange); 
	}
}
