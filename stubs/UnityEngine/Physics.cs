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
	public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Key(layer1, layer2)); }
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

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

[System.Flags]
public enum RigidbodyConstraints {
	None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
	FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
}

public sealed class Rigidbody : Component {
	public Vector3 velocity { get; set; }
	public Vector3 angularVelocity { get; set; }
	public float mass { get; set; } = 1;
	public float drag { get; set; }
	public bool useGravity { get; set; } = true;
	public bool isKinematic { get; set; }
	public RigidbodyConstraints constraints { get; set; }
	public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
	public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	public void AddForce(Vector3 force, ForceMode mode) {
		if (isKinematic) return;
		float dt = Time.fixedDeltaTime;
		velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
	}
	internal void Step(float dt) {
		if (isKinematic) return;
		Vector3 v = velocity * Mathf.Max(0, 1 - drag * dt);
		if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
		if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
		if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
		velocity = v;
		if (v != Vector3.zero) transform.position += v * dt;
	}
}

public class Collider : Component {
	public bool enabled { get; set; } = true;
	public bool isTrigger { get; set; }
}
public sealed class BoxCollider : Collider {
	public Vector3 center { get; set; }
	public Vector3 size { get; set; } = Vector3.one;
}
public sealed class SphereCollider : Collider {
	public Vector3 center { get; set; }
	public float radius { get; set; } = 0.5f;
}
public sealed class MeshCollider : Collider {
	public Mesh sharedMesh { get; set; }
}

public class Collision {
	public GameObject gameObject { get; internal set; }
	public Collider collider { get; internal set; }
	public Transform transform { get; internal set; }
	public Rigidbody rigidbody { get; internal set; }
	public Vector3 relativeVelocity { get; internal set; }
}
}
