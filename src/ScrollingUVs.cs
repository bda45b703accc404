using UnityEngine;

/// <summary>
/// A simple class that will scroll the UVs of a texture on a mesh by a certain amount per second
/// </summary>
public class ScrollingUVs : MonoBehaviour
{
    /// <summary>
    /// The index of the material to animate [default = 0]
    /// </summary>
	public int materialIndex = 0;	
    /// <summary>
    /// The rate at which to move the UVs, or the texture offset per second
    /// </summary>
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );

    /// <summary>
    /// The name of the texture to animate [default = _MainTex]
    /// </summary>
	public string textureName = "_MainTex";
		
	Vector2 uvOffset = Vector2.zero;

    private void LateUpdate()
    {
		// The offset keeps accumulating while hidden, so scrolling resumes where it would have
		// been.
		uvOffset += ( uvAnimationRate * Time.deltaTime );
        if (renderer.enabled)
        {
            // renderer.materials yields per-object instances, so other objects sharing the
            // material do not scroll; materialIndex must be within the material count.
            renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
