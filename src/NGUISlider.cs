/*
 * An empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class NGUISlider : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
