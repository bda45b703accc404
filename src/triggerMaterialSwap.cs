/*
 * When the main blob enters, gives objectTransform's renderer NewMaterial as its material.
 */
using UnityEngine;

public class triggerMaterialSwap : MonoBehaviour {
	public Transform objectTransform;
	public Material NewMaterial;

	void OnTriggerEnter(Collider other) {
		if (other.name == "MainBlob") {
			materialSwap();
		}
		
	}
	
	void materialSwap() {
		objectTransform.renderer.material = NewMaterial;
	}
}
