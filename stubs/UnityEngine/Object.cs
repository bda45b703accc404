// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// The object model: Object, GameObject, Component, Behaviour, MonoBehaviour and their attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	string m_name = "";
	internal bool m_dead;
	public virtual string name { get { return m_name; } set { m_name = value; } }
	public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_dead; }
	public static bool operator ==(Object a, Object b) {
		bool x = a, y = b;
		return !x || !y ? x == y : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object o) { return o is Object b ? this == b : o == null && !this; }
	public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	internal virtual Object Copy() { Object o = (Object)MemberwiseClone(); o.m_dead = false; return o; }

	public static Object Instantiate(Object original) { return Engine.Clone(original, false, default(Vector3), default(Quaternion)); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
	public static void Destroy(Object obj) { Destroy(obj, 0); }
	public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? -1 : Time.time + t)); }
	public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
	/// <summary>
	/// The allowDestroyingAssets argument is ignored and the object is always killed, unlike Unity,
	/// which refuses to destroy an asset and reports an error unless this argument is true.
	/// </summary>
	public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.Kill(obj); }
	public static void DontDestroyOnLoad(Object obj) {
		GameObject g = obj as GameObject ?? (obj is Component c ? c.gameObject : null);
		if (g) g.transform.root.gameObject.keep = true;
	}
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object {
	internal List<Component> comps = new List<Component>();
	internal Transform m_tr;
	internal bool m_active = true, keep, asset;
	public int layer;
	/// <summary>
	/// Any string is accepted as a tag here, unlike Unity, which throws when the tag being assigned
	/// is not defined in the project's tag list.
	/// </summary>
	public string tag { get; set; } = "Untagged";

	public GameObject(string name) {
		this.name = name;
		m_tr = new Transform();
		m_tr.m_go = this;
		comps.Add(m_tr);
		Engine.objects.Add(this);
	}

	public Transform transform { get { return m_tr; } }
	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return m_active; } }
	public bool activeInHierarchy { get { return m_active && !m_dead && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy); } }
	public void SetActive(bool value) {
		if (m_active == value) return;
		bool was = activeInHierarchy;
		m_active = value;
		Engine.ActiveChanged(this, was);
	}

	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type, true);
		Engine.Attach(this, c);
		return c;
	}

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }

	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
	public Component GetComponent(Type type) {
		foreach (Component c in comps) if (!c.m_dead && type.IsInstanceOfType(c)) return c;
		return null;
	}
	// Children searches look at active objects only unless includeInactive is set (this object included).
	public T GetComponentInChildren<T>() where T : Component { List<Component> l = Collect(typeof(T), false, true); return l.Count > 0 ? (T)l[0] : null; }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return Collect(typeof(T), includeInactive, false).ConvertAll(c => (T)c).ToArray(); }
	public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, includeInactive, false).ToArray(); }
	List<Component> Collect(Type type, bool inactive, bool first) {
		List<Component> r = new List<Component>();
		Collect(type, inactive, first, r);
		return r;
	}
	void Collect(Type type, bool inactive, bool first, List<Component> r) {
		if (!inactive && !activeInHierarchy) return;
		foreach (Component c in comps) if (!c.m_dead && type.IsInstanceOfType(c)) { r.Add(c); if (first) return; }
		foreach (Transform t in m_tr.kids.ToArray()) { t.m_go.Collect(type, inactive, first, r); if (first && r.Count > 0) return; }
	}

	public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
	public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }

	// Finds an active object by name, or by a path "a/b/c" (a leading '/' anchors it at a root).
	public static GameObject Find(string name) {
		string[] parts = name.TrimStart('/').Split('/');
		foreach (GameObject g in Engine.objects) {
			if (!g.activeInHierarchy || !Engine.InScene(g) || g.name != parts[parts.Length - 1]) continue;
			Transform t = g.m_tr;
			int i = parts.Length - 2;
			for (; i >= 0; i--) { t = t.m_parent; if (t == null || t.m_go.name != parts[i]) break; }
			if (i < 0 && (!name.StartsWith("/") || t.m_parent == null)) return g;
		}
		return null;
	}
}

public class Component : Object {
	internal GameObject m_go;
	internal bool awoken, started, live;
	public GameObject gameObject { get { return m_go; } }
	public Transform transform { get { return m_go.m_tr; } }
	public override string name { get { return m_go.name; } set { m_go.name = value; } }
	public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
	internal virtual void EngineEnable() { }

	public Rigidbody rigidbody { get { return m_go.rigidbody; } }
	public Renderer renderer { get { return m_go.renderer; } }
	public Collider collider { get { return m_go.collider; } }
	public Animation animation { get { return m_go.animation; } }

	public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return m_go.GetComponentInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_go.GetComponentsInChildren<T>(includeInactive); }
	public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_go.GetComponentsInChildren(type, includeInactive); }

	public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
}

public class Behaviour : Component {
	internal bool m_enabled = true;
	public bool enabled { get { return m_enabled; } set { if (m_enabled != value) { m_enabled = value; Engine.EnabledChanged(this); } } }
}

public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCo(this, routine); }
	public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
	public Coroutine StartCoroutine(string methodName, object value) {
		System.Reflection.MethodInfo m = Engine.Method(GetType(), methodName, value);
		if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		IEnumerator e = (IEnumerator)Engine.Invoke(this, m, value);
		return e == null ? null : Engine.StartCo(this, e);
	}
	public void StopAllCoroutines() { Engine.StopCos(this); }

	public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
	public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
}

public sealed class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal object wait;
	internal float until;
	internal int frame;
	internal bool done;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
