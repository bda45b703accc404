/*
 * Each physics step, this moves the object so that its box, taken as position plus or minus half
 * its localScale, stays inside the target's box, which is built the same way from the target's
 * transform. IsOutOfBounds runs the same test but does not move anything. The max side is checked
 * only when the min side needed no change. For example, an object at x = -3 with scale 2 has its
 * min at -4. A target at 0 with scale 4 has its min at -2, so the object moves to -1.
 */
using UnityEngine;

public class KeepInBounds : MonoBehaviour {
	
	public MeshRenderer m_boundsTarget;
	
	void FixedUpdate () {
		// With no target assigned, the object is never moved.
		if(m_boundsTarget) {
			
			Vector3 min = transform.position - transform.localScale * .5f;
			Vector3 bMin = m_boundsTarget.transform.position - m_boundsTarget.transform.localScale * .5f;
			
			min.x = Mathf.Max(min.x, bMin.x);
			min.y = Mathf.Max(min.y, bMin.y);
			min.z = Mathf.Max(min.z, bMin.z);
			
			Vector3 newMinPos = min + transform.localScale * .5f; 
			if(newMinPos != transform.position) {
				transform.position = newMinPos;
			} else {
				Vector3 max = transform.position + transform.localScale * .5f;
				Vector3 bMax = m_boundsTarget.transform.position + m_boundsTarget.transform.localScale * .5f;
				
				max.x = Mathf.Min(max.x, bMax.x);
				max.y = Mathf.Min(max.y, bMax.y);
				max.z = Mathf.Min(max.z, bMax.z);
				
				Vector3 newMaxPos = max - transform.localScale * .5f;
				if(newMaxPos != transform.position) {
					transform.position = newMaxPos;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Returns true when FixedUpdate would move the object this step. It returns false when there
	/// is no target.
	/// </summary>
	public bool IsOutOfBounds() {
		if(m_boundsTarget) {
			
			Vector3 min = transform.position - transform.localScale * .5f;
			Vector3 bMin = m_boundsTarget.transform.position - m_boundsTarget.transform.localScale * .5f;
			
			min.x = Mathf.Max(min.x, bMin.x);
			min.y = Mathf.Max(min.y, bMin.y);
			min.z = Mathf.Max(min.z, bMin.z);
			
			Vector3 newMinPos = min + transform.localScale * .5f; 
			if(newMinPos != transform.position) {
				return true;
			} else {
				Vector3 max = transform.position + transform.localScale * .5f;
				Vector3 bMax = m_boundsTarget.transform.position + m_boundsTarget.transform.localScale * .5f;
				
				max.x = Mathf.Min(max.x, bMax.x);
				max.y = Mathf.Min(max.y, bMax.y);
				max.z = Mathf.Min(max.z, bMax.z);
				
				Vector3 newMaxPos = max - transform.localScale * .5f;
				if(newMaxPos != transform.position) {
					return true;
				}
				
			}
		}
		return false;
	}
}
