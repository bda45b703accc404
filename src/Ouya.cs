/*
 * Keeps this object across scene loads. On each Awake it destroys any object found under the
 * prefab's fixed name, then instantiates a fresh copy of the prefab under that name.
 */
using UnityEngine;

public class Ouya : MonoBehaviour
{
	public GameObject OuyaGameObjectPrefab;
	
	void Awake ()
	{
		DontDestroyOnLoad (transform.gameObject);
		
		GameObject go = GameObject.Find("OuyaGameObject");
		
		if(null == go)
		{
			go = Instantiate(OuyaGameObjectPrefab) as GameObject;
			go.name = "OuyaGameObject";
		}
		else
		{
			Destroy(go.gameObject);
			
			go = Instantiate(OuyaGameObjectPrefab) as GameObject;
			go.name = "OuyaGameObject";
		}
	}
}
