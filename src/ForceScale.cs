using UnityEngine;

/// <summary>
/// Pins the local scale to the inspector values every frame.
/// </summary>
public class ForceScale : MonoBehaviour {
	public float x=0f;
	public float y=0f;

	// Update is called once per frame
	void Update () {
		// Z is always forced to 1, and zero defaults shrink the object to nothing.
		if (transform.localScale.x!=x || transform.localScale.y!=y) {
			transform.localScale=new Vector3(x, y, 1f);
		}
	}
}
