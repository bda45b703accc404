using UnityEngine;

public class GA_ExampleBall : MonoBehaviour
{
	public float Speed = 1f;

	void Start() 
	{
		// ball starts in random left or right down direction
		this.rigidbody.velocity = new Vector3(Random.value * .2f - .1f, -1, 0) * Speed;
	}
	
	void Update () 
	{
		this.rigidbody.AddForce(Vector3.down * 0.0001f);
		// Speed stays constant, so collisions change only direction; the small downward force
		// stops a purely horizontal path.
		this.rigidbody.velocity = this.rigidbody.velocity.normalized * Speed;
	}
}
