/*
 * Combines the meshes under this object into one skinned mesh in which each source mesh becomes a
 * bone driven by its own transform. Start first totals vertices and triangle indices to size flat
 * arrays. It then copies each mesh into its own slice, shifting triangle indices by the vertices
 * already copied and weighting every vertex fully to that mesh's bone. Finally it hides the source
 * renderers and puts a SkinnedMeshRenderer here with the merged mesh, the bones and a single
 * material.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {

	public MeshFilter[] meshFilters;
	public Material material;

	void Start () {
		// An empty inspector array means every MeshFilter on this object and its children is
		// gathered, this object's own included.
		if (meshFilters.Length == 0) { 
			Component[] comp_meshFilters = GetComponentsInChildren (typeof(MeshFilter));
			meshFilters = new MeshFilter[comp_meshFilters.Length];
			int l = 0;
			foreach (Component comp in comp_meshFilters) {
				meshFilters [l++] = (MeshFilter)comp;
					}
				}

		int size = 0;
		int numTris = 0;
		
		foreach (MeshFilter mf in meshFilters) {
			// numTris counts triangle indices, three per triangle, which is the length the merged
			// index array needs.
			size += mf.mesh.vertices.Length;
			numTris += mf.mesh.triangles.Length;
			
			// When merging not in the editor, coger el material de los mesheos
			if (material == null) {
				// Only the first mesh's material is taken, and the whole merged mesh is drawn with
				// it.
				material = mf.gameObject.renderer.material;
			}
		}
		
        // Normals and UVs take one slot a vertex, so a mesh without them leaves zeros in its share.
        Vector3[] normals = new Vector3[size];
        Vector3[] verts = new Vector3[size];
        Transform[] bones = new Transform[meshFilters.Length];
        Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight[] weights = new BoneWeight[size];
        int[] triangles = new int[numTris];
        Vector2[] uvs = new Vector2[size];

		int vOffset = 0;
		int nOffset = 0;
		int tOffset = 0;
		int uvOffset = 0;
		int bone = 0;
		
		foreach (MeshFilter mf in meshFilters) {
			foreach (int t in mf.mesh.triangles) {
                // Indices are shifted by the vertices already copied; if the first mesh has 4
                // vertices, the second mesh's index 0 becomes 4.
                triangles[tOffset++] = t + vOffset;
			}
			
			bones[bone] = mf.transform;
			// Vertices stay in each mesh's local space, so an identity bind pose lets the bone's
			// transform place them directly.
			bindPoses[bone] = Matrix4x4.identity;
			// Normal and UV writes restart at this mesh's first vertex so they line up with its
			// vertices.
			nOffset = vOffset;
			uvOffset = vOffset;

			foreach (Vector3 v in mf.mesh.vertices) {
                weights[vOffset].weight0 = 1f;
                weights[vOffset].boneIndex0 = bone;

                verts[vOffset++] = v;
			}

			foreach (Vector3 n in mf.mesh.normals) {
                normals[nOffset++] = n;
			}	

			foreach (Vector2 u in mf.mesh.uv) {
                uvs[uvOffset++] = u;
			}	

			bone++;

			// The source renderers are hidden so the geometry is not drawn twice.
			MeshRenderer mr = mf.gameObject.GetComponent<MeshRenderer>();
	        if (mr) {
	            mr.enabled = false;
	        }
		}

        Mesh mesh = new Mesh();
        mesh.name = gameObject.name;
        mesh.vertices = verts;
        mesh.normals = normals;
        mesh.boneWeights = weights;
        mesh.uv = uvs;
        // Triangles are set after the vertices, because Unity checks each index against the
        // current vertex count.
        mesh.triangles = triangles;
        mesh.bindposes = bindPoses;
        
        // This object's own mesh renderer (its mesh is merged too) would leave no room for the
        // skinned renderer.
        if (GetComponent<MeshRenderer>()) {
            DestroyImmediate(GetComponent<MeshRenderer>());
        }
        SkinnedMeshRenderer smr = gameObject.AddComponent<SkinnedMeshRenderer>();
        smr.sharedMesh = mesh;
        smr.bones = bones;
		// After the mesh renderer is removed, renderer resolves to the newly added skinned
		// renderer.
		renderer.material = material;
		
	}
}
