using UnityEngine;

public class GA_ExampleFloor : MonoBehaviour 
{
	void Start() 
	{
		// floor is red
		this.renderer.material.color = Color.red;
	}

	void OnCollisionEnter(Collision collision)
	{
		// if ball hits floor, game over
		if(collision.gameObject.name.Equals("Ball"))
		{
			GA_ExampleHighScore.GameOver(collision.transform.position);
			Destroy(collision.gameObject);
		}
	}
}
