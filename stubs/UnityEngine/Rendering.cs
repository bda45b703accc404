// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Plain stand-ins for renderers, materials, meshes, particles, animation, audio, cameras and gizmos.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Renderer : Component {
	internal Material[] mats = new Material[0];
	public bool enabled { get; set; } = true;
	public Material sharedMaterial {
		get { return mats.Length > 0 ? mats[0] : null; }
		set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
	}
	public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
	// Reading material(s) gives this renderer its own instances, as the engine does.
	public Material material { get { Own(0); return sharedMaterial; } set { sharedMaterial = value; } }
	public Material[] materials { get { for (int i = 0; i < mats.Length; i++) Own(i); return sharedMaterials; } set { sharedMaterials = value; } }
	void Own(int i) {
		if (i < mats.Length && mats[i] != null && !ReferenceEquals(mats[i].owner, this))
			mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
	}
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer {
	public Mesh sharedMesh { get; set; }
	public Transform[] bones { get; set; }
}

public class Shader : Object {
	/// <summary>
	/// Always returns a new Shader carrying the requested name, even for a name no shader has,
	/// unlike Unity, which returns null when it cannot find the shader.
	/// </summary>
	public static Shader Find(string name) { return new Shader { name = name }; }
}

public class Material : Object {
	internal Renderer owner;
	Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
	/// <summary>
	/// The shader argument is ignored and stored nowhere, unlike Unity, where the new material uses
	/// that shader; name, colour and render queue start at their defaults.
	/// </summary>
	public Material(Shader shader) { }
	public Material(Material source) {
		name = source.name;
		color = source.color;
		renderQueue = source.renderQueue;
		offsets = new Dictionary<string, Vector2>(source.offsets);
	}
	internal override Object Copy() { return new Material(this); }
	public int renderQueue { get; set; } = 2000;
	public Color color { get; set; } = Color.white;
	public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
}

public class Texture : Object { }

// Stores real arrays; the getters hand out copies, as the engine does.
public sealed class Mesh : Object {
	internal Object owner;
	Vector3[] v = new Vector3[0], n = new Vector3[0];
	Vector2[] uv0 = new Vector2[0];
	int[] tri = new int[0];
	BoneWeight[] bw = new BoneWeight[0];
	Matrix4x4[] bp = new Matrix4x4[0];
	static T[] C<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
	internal override Object Copy() {
		Mesh m = (Mesh)base.Copy();
		m.owner = null;
		m.v = C(v); m.n = C(n); m.uv0 = C(uv0); m.tri = C(tri); m.bw = C(bw); m.bp = C(bp);
		return m;
	}
	public Vector3[] vertices { get { return C(v); } set { v = C(value); } }
	public Vector3[] normals { get { return C(n); } set { n = C(value); } }
	public Vector2[] uv { get { return C(uv0); } set { uv0 = C(value); } }
	public int[] triangles { get { return C(tri); } set { tri = C(value); } }
	public BoneWeight[] boneWeights { get { return C(bw); } set { bw = C(value); } }
	public Matrix4x4[] bindposes { get { return C(bp); } set { bp = C(value); } }
}

public sealed class MeshFilter : Component {
	public Mesh sharedMesh { get; set; }
	// The first read gives this filter its own copy of the shared mesh.
	public Mesh mesh {
		get {
			if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
			else if (!ReferenceEquals(sharedMesh.owner, this)) { Mesh m = (Mesh)sharedMesh.Copy(); m.name = sharedMesh.name + " Instance"; m.owner = this; sharedMesh = m; }
			return sharedMesh;
		}
		set { sharedMesh = value; }
	}
}

public sealed class ParticleSystem : Component {
	public bool enableEmission { get; set; } = true;
}

public sealed class AnimationClip : Object {
	float len;
	// Stand-in constructor for scene builders: a clip with a name and a length in seconds.
	public AnimationClip(string name, float length) { this.name = name; len = length; }
	public float length { get { return len; } }
}

[Serializable]
public sealed class AnimationState {
	public AnimationClip clip { get; internal set; }
	public string name { get; set; }
	public bool enabled { get; set; }
	public float speed { get; set; } = 1;
	public float time { get; set; }
	public float length { get { return clip != null ? clip.length : 0; } }
}

// Clips play for their length; PlayQueued waits for the current ones.
public sealed class Animation : Behaviour, IEnumerable {
	List<AnimationState> states = new List<AnimationState>();
	List<string> queue = new List<string>();
	public AnimationClip clip { get; set; }
	public bool playAutomatically { get; set; } = true;
	public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
	public void AddClip(AnimationClip clip, string newName) {
		states.RemoveAll(s => s.name == newName);
		states.Add(new AnimationState { clip = clip, name = newName });
	}
	public bool isPlaying { get { return states.Exists(s => s.enabled); } }
	public bool Play() {
		if (clip == null) return false;
		AnimationState s = states.Find(x => x.clip == clip);
		if (s == null) AddClip(clip, clip.name);
		return Play(s != null ? s.name : clip.name);
	}
	public bool Play(string name) {
		AnimationState s = this[name];
		if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
		foreach (AnimationState o in states) { o.enabled = false; o.time = 0; }
		queue.Clear();
		s.enabled = true;
		s.time = s.speed < 0 ? s.length : 0;
		return true;
	}
	public AnimationState PlayQueued(string name) {
		if (this[name] == null) return null;
		if (isPlaying) queue.Add(name); else Play(name);
		return this[name];
	}
	public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
	public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
	public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	internal void Tick(float dt) {
		foreach (AnimationState s in states) {
			if (!s.enabled) continue;
			s.time += dt * s.speed;
			// Every enabled state stops and rewinds once it passes its end in the direction of
			// play; wrap modes are not modelled, whereas in Unity a clip set to loop keeps
			// playing.
			if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.enabled = false; s.time = 0; }
		}
		if (!isPlaying && queue.Count > 0) {
			List<string> rest = queue.GetRange(1, queue.Count - 1);
			Play(queue[0]);
			queue.AddRange(rest);
		}
	}
	internal override void EngineEnable() { if (playAutomatically && clip != null) Play(); }
}

/// <summary>
/// The length given to the constructor is discarded and there is no length property, unlike Unity's
/// AudioClip, which reports its length in seconds.
/// </summary>
public sealed class AudioClip : Object {
	// Stand-in constructor for scene builders: a clip with a name and a length in seconds.
	public AudioClip(string name, float length) { this.name = name; }
}

public sealed class AudioListener : Behaviour {
	public static float volume { get; set; } = 1f;
}

public sealed class AudioSource : Behaviour {
	public bool mute { get; set; }
	public float volume { get; set; } = 1f;
	// Stand-in only: the clip that the last PlayOneShot was given.
	public AudioClip lastOneShot { get; private set; }
	public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
}

public sealed class Camera : Behaviour {
	// The first enabled camera on an active object tagged "MainCamera".
	public static Camera main {
		get {
			foreach (GameObject g in Engine.objects)
				if (g.tag == "MainCamera" && g.activeInHierarchy && Engine.InScene(g)) { Camera c = g.GetComponent<Camera>(); if (c && c.enabled) return c; }
			return null;
		}
	}
}

public static class Gizmos {
	public static Color color { get; set; }
	public static void DrawLine(Vector3 from, Vector3 to) { }
	public static void DrawCube(Vector3 center, Vector3 size) { }
	public static void DrawWireCube(Vector3 center, Vector3 size) { }
}
}
