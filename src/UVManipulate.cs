/*
 * Rewrites this object's mesh UVs once at Start from a saved copy of the originals. RotateUV
 * rotates each UV by Rotation degrees around the origin, then adds UVOffset, then scales it per
 * axis.
 */
using UnityEngine;

public class UVManipulate : MonoBehaviour {

	public float Rotation = 0;
	public Vector2 UVOffset = new Vector2(0,0);
	public Vector2 UVScaleOffset = new Vector2(1,1);
	private Vector2[] origUV;
	private Mesh m_mesh;

	void Start () {
		m_mesh = new Mesh();
		
		MeshFilter mf = this.GetComponent<MeshFilter>();
		if (null!=mf) {
			m_mesh = mf.mesh;
			
			origUV = m_mesh.uv;
			
			RotateUV();
		}
	}
	
	void RotateUV() {
		Vector2[] uvs = m_mesh.uv;
		
		for(int k=0;k<uvs.Length;k++){
			Quaternion rot = Quaternion.Euler(0,0,Rotation);
			// Rotation 90 turns (1,0) into (0,1). An offset of (0.5,0) then gives (0.5,1), and a
			// scale of (2,1) gives (1,1).
			uvs[k] =	rot*origUV[k]; // do something to uvs
			uvs[k] += UVOffset;
			uvs[k].x = uvs[k].x * UVScaleOffset.x;
			uvs[k].y = uvs[k].y * UVScaleOffset.y;
		}
		
		// assign uvs back.
		m_mesh.uv=uvs;
}
}
