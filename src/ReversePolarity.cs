/*
 * When an object named SubMatter enters the trigger, each physics step eases its PlayerMatter
 * toward this object's center. It stops within 0.5 units, or releases the matter once it enters
 * reverse mitosis.
 */
using UnityEngine;

public class ReversePolarity : MonoBehaviour 
{
	private bool m_moveToCenter;
	private PlayerMatter m_matter;

	void Start () 
	{
	}

	void FixedUpdate () 
	{
		if (this.m_moveToCenter) {
			if( this.m_matter && this.m_matter.GetMatterState(PlayerMatter.MatterState.reverseMitosis)) {
				this.m_matter = null;
				this.m_moveToCenter = false;
				return;
			}

			if( this.m_matter ){
				float distance = Vector3.Distance( this.m_matter.transform.position, this.gameObject.transform.position );
				if( distance > 0.5f ){
					this.m_matter.transform.position = Vector3.Lerp( this.m_matter.transform.position, this.gameObject.transform.position, Time.fixedDeltaTime);
				} else {
					this.m_moveToCenter = false;
				}
			}
		}
	}

	void OnTriggerEnter( Collider other )
	{
		// A later entry replaces the tracked matter; without a PlayerMatter nothing moves.
		if (other.gameObject.name == "SubMatter" && other.gameObject) {
			this.m_moveToCenter = true;
			this.m_matter = other.gameObject.GetComponent<PlayerMatter>();
		}
	}
}
