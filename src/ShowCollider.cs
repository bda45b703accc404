/*
 * Draws this object's BoxCollider in the editor as a wire cube plus a translucent solid cube,
 * tinted by the chosen colour with Opacity as alpha.
 */
using UnityEngine;

public class ShowCollider : MonoBehaviour {
	
	[SerializeField]
	public GizmoColors color = GizmoColors.GREEN;
	public float Opacity = 0.08f;

	public enum GizmoColors{
		RED,
		YELLOW,
		GREEN,
		BLUE
	};
	
	void OnDrawGizmos(){
		BoxCollider b = (BoxCollider)transform.collider;
		
		Color c = Color.green;
		switch(color){
		case GizmoColors.RED:
			c = Color.red;
			break;
		case GizmoColors.YELLOW:
			c = Color.yellow;
			break;
		case GizmoColors.BLUE:
			c = Color.blue;
			break;
		default:
			c = Color.green;
			break;
		}
		c.a = Opacity;
		Gizmos.color = c;
		// Only transform.position and the collider size are used, so the collider's centre,
		// rotation and scale do not appear in the drawing.
		Gizmos.DrawWireCube(transform.position, new Vector3(b.size.x, b.size.y, b.size.z));
		Gizmos.DrawCube(transform.position, new Vector3(b.size.x, b.size.y, b.size.z));
	}
}
