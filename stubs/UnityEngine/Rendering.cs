// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Plain stand-ins for renderers, materials, meshes, particles, animation, audio, cameras and gizmos.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Renderer : Component {
	internal Material[] mats = new Material[0];
	public bool enabled { get; set; } = true;
	public bool castShadows { get; set; } = true;
	public bool receiveShadows { get; set; } = true;
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	public Material sharedMaterial {
		get { return mats.Length > 0 ? mats[0] : null; }
		set { Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
	}
	public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
	// Reading material(s) gives this renderer its own instances, as the engine does.
	public Material material { get { Own(0); return sharedMaterial; } set { sharedMaterial = value; } }
	public Material[] materials { get { for (int i = 0; i < mats.Length; i++) Own(i); return sharedMaterials; } set { sharedMaterials = value; } }
	void Own(int i) {
		if (i < mats.Length && mats[i] != null && !ReferenceEquals(mats[i].owner, this)) {
			Material m = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
			mats[i] = m;
		}
	}
	public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer {
	public Mesh sharedMesh { get; set; }
	public Transform[] bones { get; set; } = new Transform[0];
}

public class Shader : Object {
	public static Shader Find(string name) { return new Shader { name = name }; }
	public int renderQueue { get { return 2000; } }
	public bool isSupported { get { return true; } }
}

public class Material : Object {
	internal Renderer owner;
	Dictionary<string, Color> colors = new Dictionary<string, Color>();
	Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
	Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
	Dictionary<string, float> floats = new Dictionary<string, float>();
	int queue = -1;
	public Material(Shader shader) { this.shader = shader; }
	public Material(Material source) {
		name = source.name;
		shader = source.shader;
		queue = source.queue;
		colors = new Dictionary<string, Color>(source.colors);
		textures = new Dictionary<string, Texture>(source.textures);
		offsets = new Dictionary<string, Vector2>(source.offsets);
		scales = new Dictionary<string, Vector2>(source.scales);
		floats = new Dictionary<string, float>(source.floats);
	}
	internal override Object Copy() { return new Material(this); }
	public Shader shader { get; set; }
	public int renderQueue { get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; } set { queue = value; } }
	public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
	public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	public bool HasProperty(string name) { return colors.ContainsKey(name) || textures.ContainsKey(name) || floats.ContainsKey(name); }
	public void SetColor(string name, Color c) { colors[name] = c; }
	public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : Color.clear; }
	public void SetTexture(string name, Texture t) { textures[name] = t; }
	public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
	public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
	public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
	public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
	public Vector2 GetTextureScale(string name) { return scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
	public void SetFloat(string name, float f) { floats[name] = f; }
	public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0; }
}

public class Texture : Object {
	public Texture() { }
	public virtual int width { get; set; }
	public virtual int height { get; set; }
}
public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public struct CombineInstance {
	public Mesh mesh;
	public int subMeshIndex;
	public Matrix4x4 transform;
}

// Stores real arrays; the getters hand out copies, as the engine does.
public sealed class Mesh : Object {
	internal Object owner;
	Vector3[] v = new Vector3[0], n = new Vector3[0];
	Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0];
	Color[] col = new Color[0];
	int[] tri = new int[0];
	BoneWeight[] bw = new BoneWeight[0];
	Matrix4x4[] bp = new Matrix4x4[0];
	static T[] C<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
	internal override Object Copy() {
		Mesh m = (Mesh)base.Copy();
		m.owner = null;
		m.v = C(v); m.n = C(n); m.uv0 = C(uv0); m.uv1 = C(uv1); m.col = C(col); m.tri = C(tri); m.bw = C(bw); m.bp = C(bp);
		return m;
	}
	public Vector3[] vertices { get { return C(v); } set { v = C(value); } }
	public Vector3[] normals { get { return C(n); } set { n = C(value); } }
	public Vector2[] uv { get { return C(uv0); } set { uv0 = C(value); } }
	public Vector2[] uv2 { get { return C(uv1); } set { uv1 = C(value); } }
	public Color[] colors { get { return C(col); } set { col = C(value); } }
	public int[] triangles { get { return C(tri); } set { tri = C(value); } }
	public BoneWeight[] boneWeights { get { return C(bw); } set { bw = C(value); } }
	public Matrix4x4[] bindposes { get { return C(bp); } set { bp = C(value); } }
	public int vertexCount { get { return v.Length; } }
	public Bounds bounds { get; set; }
	public void Clear() { v = new Vector3[0]; n = new Vector3[0]; uv0 = uv1 = new Vector2[0]; col = new Color[0]; tri = new int[0]; bw = new BoneWeight[0]; }
	public void RecalculateBounds() {
		Bounds b = new Bounds(v.Length > 0 ? v[0] : Vector3.zero, Vector3.zero);
		foreach (Vector3 p in v) b.Encapsulate(p);
		bounds = b;
	}
	public void RecalculateNormals() {
		Vector3[] r = new Vector3[v.Length];
		for (int i = 0; i + 2 < tri.Length; i += 3) {
			Vector3 f = Vector3.Cross(v[tri[i + 1]] - v[tri[i]], v[tri[i + 2]] - v[tri[i]]);
			r[tri[i]] += f; r[tri[i + 1]] += f; r[tri[i + 2]] += f;
		}
		for (int i = 0; i < r.Length; i++) r[i] = r[i].normalized;
		n = r;
	}
	public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true) {
		List<Vector3> vs = new List<Vector3>(), ns = new List<Vector3>();
		List<Vector2> us = new List<Vector2>();
		List<int> ts = new List<int>();
		foreach (CombineInstance ci in combine) {
			if (ci.mesh == null) continue;
			Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
			foreach (int t in ci.mesh.tri) ts.Add(t + vs.Count);
			foreach (Vector3 p in ci.mesh.v) vs.Add(m.MultiplyPoint3x4(p));
			foreach (Vector3 d in ci.mesh.n) ns.Add(m.MultiplyVector(d).normalized);
			us.AddRange(ci.mesh.uv0);
		}
		v = vs.ToArray(); n = ns.ToArray(); uv0 = us.ToArray(); tri = ts.ToArray();
		RecalculateBounds();
	}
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
	public float emissionRate { get; set; } = 10;
	public bool loop { get; set; } = true;
	public bool playOnAwake { get; set; } = true;
	public bool isPlaying { get; private set; }
	public bool isStopped { get { return !isPlaying; } }
	public int particleCount { get { return 0; } }
	public void Play() { isPlaying = true; }
	public void Play(bool withChildren) { Play(); }
	public void Stop() { isPlaying = false; }
	public void Stop(bool withChildren) { Stop(); }
	public void Pause() { isPlaying = false; }
	public void Clear() { }
	public void Emit(int count) { }
	internal override void EngineEnable() { if (playOnAwake) Play(); }
}

public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

public sealed class AnimationClip : Object {
	float len;
	public AnimationClip() { }
	// Stand-in constructor for scene builders: a clip with a name and a length in seconds.
	public AnimationClip(string name, float length) { this.name = name; len = length; }
	public float length { get { return len; } }
	public float frameRate { get; set; } = 60;
	public WrapMode wrapMode { get; set; }
}

[Serializable]
public sealed class AnimationState {
	internal Animation anim;
	public AnimationClip clip { get; internal set; }
	public string name { get; set; }
	public bool enabled { get; set; }
	public float speed { get; set; } = 1;
	public float time { get; set; }
	public float weight { get; set; } = 1;
	public int layer { get; set; }
	public WrapMode wrapMode { get; set; }
	public float length { get { return clip != null ? clip.length : 0; } }
	public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
}

// Clips play for their length (looping ones until stopped); PlayQueued waits for the current ones.
public sealed class Animation : Behaviour, IEnumerable {
	List<AnimationState> states = new List<AnimationState>();
	List<string> queue = new List<string>();
	public AnimationClip clip { get; set; }
	public bool playAutomatically { get; set; } = true;
	public WrapMode wrapMode { get; set; }
	public bool animatePhysics { get; set; }
	public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
	public void AddClip(AnimationClip clip, string newName) {
		RemoveClip(newName);
		states.Add(new AnimationState { anim = this, clip = clip, name = newName });
	}
	public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
	public int GetClipCount() { return states.Count; }
	public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
	public bool isPlaying { get { return states.Exists(s => s.enabled); } }
	public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
	public bool Play() {
		if (clip == null) return false;
		AnimationState s = states.Find(x => x.clip == clip);
		if (s == null) { AddClip(clip, clip.name); s = this[clip.name]; }
		return Play(s.name);
	}
	public bool Play(string name) {
		AnimationState s = this[name];
		if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
		foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0; }
		queue.Clear();
		s.enabled = true;
		s.time = s.speed < 0 ? s.length : 0;
		return true;
	}
	public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
	public AnimationState PlayQueued(string name) {
		if (this[name] == null) return null;
		if (isPlaying) queue.Add(name); else Play(name);
		return this[name];
	}
	public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
	public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
	public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
	public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }
	public void Sample() { }
	public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	internal void Tick(float dt) {
		foreach (AnimationState s in states.ToArray()) {
			if (!s.enabled) continue;
			s.time += dt * s.speed;
			WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
			if (w == WrapMode.Loop || w == WrapMode.PingPong) continue;
			if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) {
				if (w == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
				else { s.enabled = false; s.time = 0; }
			}
		}
		if (!isPlaying && queue.Count > 0) { string n = queue[0]; queue.RemoveAt(0); List<string> rest = new List<string>(queue); Play(n); queue.AddRange(rest); }
	}
	internal override void EngineEnable() { if (playAutomatically && clip != null) Play(); }
}

public sealed class AudioClip : Object {
	float len;
	public AudioClip() { }
	// Stand-in constructor for scene builders: a clip with a name and a length in seconds.
	public AudioClip(string name, float length) { this.name = name; len = length; }
	public float length { get { return len; } }
	public bool isReadyToPlay { get { return true; } }
}

public sealed class AudioSource : Behaviour {
	bool playing;
	public AudioClip clip { get; set; }
	public bool mute { get; set; }
	public bool loop { get; set; }
	public bool playOnAwake { get; set; } = true;
	public float volume { get; set; } = 1;
	public float pitch { get; set; } = 1;
	public float time { get; set; }
	public bool isPlaying { get { return playing; } }
	// Stand-in only: the clip that the last PlayOneShot was given.
	public AudioClip lastOneShot { get; private set; }
	public void Play() { if (clip != null) { playing = true; time = 0; } }
	public void Stop() { playing = false; time = 0; }
	public void Pause() { playing = false; }
	public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
	public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	internal void Tick(float dt) {
		if (!playing || clip == null) return;
		time += dt * pitch;
		if (time >= clip.length) { if (loop) time = 0; else Stop(); }
	}
	internal override void EngineEnable() { if (playOnAwake) Play(); }
	internal override void EngineDisable() { Stop(); }
}

public sealed class AudioListener : Behaviour {
	public static float volume { get; set; } = 1;
	public static bool pause { get; set; }
}

public sealed class Camera : Behaviour {
	public float fieldOfView { get; set; } = 60;
	public bool orthographic { get; set; }
	public float orthographicSize { get; set; } = 5;
	public float nearClipPlane { get; set; } = 0.3f;
	public float farClipPlane { get; set; } = 1000;
	public float depth { get; set; }
	public int cullingMask { get; set; } = -1;
	public Color backgroundColor { get; set; }
	public float aspect { get { return (float)Screen.width / Screen.height; } }
	public int pixelWidth { get { return Screen.width; } }
	public int pixelHeight { get { return Screen.height; } }
	// The first enabled camera on an active object tagged "MainCamera".
	public static Camera main {
		get {
			foreach (GameObject g in Engine.objects)
				if (g.tag == "MainCamera" && g.activeInHierarchy && Engine.InScene(g)) { Camera c = g.GetComponent<Camera>(); if (c && c.enabled) return c; }
			return null;
		}
	}
	float HalfHeight(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z; }
	public Vector3 WorldToScreenPoint(Vector3 p) {
		Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		float h = HalfHeight(l.z);
		if (h == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, l.z);
		return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
	}
	public Vector3 ScreenToWorldPoint(Vector3 p) {
		float h = HalfHeight(p.z);
		Vector3 l = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, p.z);
		return transform.position + transform.rotation * l;
	}
}

public static class Gizmos {
	public static Color color { get; set; } = Color.white;
	public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
	public static void DrawLine(Vector3 from, Vector3 to) { }
	public static void DrawRay(Vector3 from, Vector3 direction) { }
	public static void DrawCube(Vector3 center, Vector3 size) { }
	public static void DrawWireCube(Vector3 center, Vector3 size) { }
	public static void DrawSphere(Vector3 center, float radius) { }
	public static void DrawWireSphere(Vector3 center, float radius) { }
}
}
