/*
 * At Awake, copies each entry's Order into its material's renderQueue, so every listed entry needs
 * a material.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class RenderQueueMap {
	
	public int Order;
	public Material Material; 
}

public class RenderQueue : MonoBehaviour {

	[SerializeField]
	public List<RenderQueueMap> Materials;
	
	void Awake() {

		foreach (RenderQueueMap Map in Materials) {
			Map.Material.renderQueue = Map.Order;
		}
	}
}
