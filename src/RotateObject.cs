using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	public Transform Target;
	public float speed;
	private Vector3 rotation;

	// Use this for initialization; runs again on re-enabling, as OnDisable cancels the rotation
	void OnEnable () 
	{
		// Runs every 0.02 s, which is why the per-call rotation is speed scaled by 0.02, giving
		// about speed degrees per second.
		this.InvokeRepeating ("Rotate", 0.02f, 0.02f);
		rotation = Vector3.up * 0.02f * speed;
	}

	void Rotate()
	{
		if (this.Target) {
			this.Target.Rotate(rotation);
		}
	}

	void OnDisable() 
	{
		this.CancelInvoke ();
	}
	
	void OnDestroy() 
	{
		this.CancelInvoke ();
	}
}
