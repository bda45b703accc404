// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Layers, rigidbodies (forces change velocity, velocity moves the body each fixed step; no gravity,
// no collision detection: contacts come from the host), colliders and collisions.
using System.Collections.Generic;

namespace UnityEngine {

public static class Physics {
	static HashSet<long> ignored = new HashSet<long>();
	public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
	static long Key(int a, int b) { return a < b ? (long)a << 32 | (uint)b : (long)b << 32 | (uint)a; }
	public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
		if (ignore) ignored.Add(Key(layer1, layer2)); else ignored.Remove(Key(layer1, layer2));
	}
	internal static void Reset() { ignored.Clear(); gravity = new Vector3(0, -9.81f, 0); }
}

public struct LayerMask {
	static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
	// Built-in layers first; every other name gets the next free layer from 8 on, kept for the run.
	public static int NameToLayer(string layerName) {
		int i = layerName == null ? -1 : layers.IndexOf(layerName);
		if (i >= 0 || layerName == null || layers.Count >= 32) return i;
		layers.Add(layerName);
		return layers.Count - 1;
	}
}

public enum ForceMode { Force = 0, VelocityChange = 2 }

public sealed class Rigidbody : Component {
	public Vector3 velocity { get; set; }
	public Vector3 angularVelocity { get; set; }
	public float drag { get; set; }
	public bool useGravity { get; set; } = true;
	public bool isKinematic { get; set; }
	public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
	public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	public void AddForce(Vector3 force, ForceMode mode) {
		if (isKinematic) return;
		float dt = Time.fixedDeltaTime;
		velocity += mode == ForceMode.Force ? force * dt : force;
	}
	internal void Step(float dt) {
		if (isKinematic) return;
		Vector3 v = velocity * Mathf.Max(0, 1 - drag * dt);
		velocity = v;
		if (v != Vector3.zero) transform.position += v * dt;
	}
}

public class Collider : Component {
	public bool isTrigger { get; set; }
}
public sealed class BoxCollider : Collider {
	public Vector3 size { get; set; } = Vector3.one;
}
public sealed class SphereCollider : Collider {
	public float radius { get; set; } = 0.5f;
}

public class Collision {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get; internal set; }
	public Rigidbody rigidbody { get; internal set; }
}
}
