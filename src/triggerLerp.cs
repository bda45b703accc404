/*
 * When the main blob enters, enables the camera switch component on the object named Main Camera.
 */
using UnityEngine;

public class triggerLerp : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if (other.name == "MainBlob") {
			GameObject c = GameObject.Find("Main Camera");
			c.GetComponent<triggerCameraSwitchLerp>().enabled = true;
		}
		
	}
}
