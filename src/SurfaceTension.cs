/*
 * Tags a surface with a kind and an amount; holds data only.
 */
using UnityEngine;

public class SurfaceTension : MonoBehaviour 
{
	public enum SurfaceLayer
	{
		SpeedUp,
		SlowDown,
		Slippery,
		NonStick,
	};
	
	public SurfaceLayer Layer = SurfaceLayer.Slippery;
	
	public float Amount = 1;

}
