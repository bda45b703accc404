/*
 * Deactivates this object when a collider named SubMatter enters the trigger, as long as it is
 * neither the blob nor a child of it.
 */
using UnityEngine;

public class OnTriggerHideTutorial : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.name != "MainBlob" && (!other.transform.parent || other.transform.parent.name != "MainBlob"))
		{
			if(other.name == "SubMatter")
			{
				gameObject.SetActive(false);
			}
		}
	}
}
