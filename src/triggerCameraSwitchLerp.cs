/*
 * Moves and turns this object from startMarker to endMarker at speed units per second, and
 * reparents target under endMarker; triggerLerp enables it.
 */
using UnityEngine;

public class triggerCameraSwitchLerp : MonoBehaviour {
	
	public Transform startMarker;
	public Transform endMarker;
	float startTime;
	float journeyLength;
	public Transform target;
	
	public float speed = 1.0F;
	public float smooth = 5.0F;

	
	void Start() {

		startTime = Time.time;
		journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
	}
	
	void Update() {


		float distCovered = (Time.time - startTime) * speed;
		
		// Lerp clamps the fraction, so the object holds at the end; 10 units at speed 1 is halfway
		// after 5 s.
		float fraction = distCovered / journeyLength;

		transform.position = Vector3.Lerp (startMarker.position, endMarker.position, fraction);
		transform.rotation = Quaternion.Lerp (startMarker.rotation, endMarker.rotation, fraction);
		startMarker.transform.parent = null;
		target.transform.parent = endMarker;
		
	}

}
