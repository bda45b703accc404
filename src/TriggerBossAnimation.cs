/*
 * Any collider entering queues the Anti_Gravi_Push_Right clip after the current one.
 */
using UnityEngine;

public class TriggerBossAnimation : MonoBehaviour 
{
	public Animation antiGravi;

	void OnTriggerEnter( Collider other )
	{
		if (this.antiGravi != null) {
			this.antiGravi.PlayQueued("Anti_Gravi_Push_Right");
		}
	}
}
