using UnityEngine;

class GarbageCollectionManager : MonoBehaviour {
	//the custom rate of GC.Collect
	public int frameFreq = 30;
	
	void Update(){
		if (Time.frameCount % frameFreq == 0) {
			System.GC.Collect();
		}
	}
}
