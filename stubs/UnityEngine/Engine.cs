// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// The player loop: life cycle by reflection, coroutines, invokes, destroys, cloning and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine {

sealed class Invocation {
	internal MonoBehaviour owner;
	internal string method;
	internal float due, rate;
}

static class Engine {
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Coroutine> cos = new List<Coroutine>();
	internal static List<Invocation> invokes = new List<Invocation>();
	internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
	internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
	internal static List<AsyncOperation> loads = new List<AsyncOperation>();
	internal static bool building, inFrame;
	internal static Stopwatch clock = Stopwatch.StartNew();
	static double last;
	static float fixedAcc;
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	internal static bool InScene(GameObject g) { return !g.m_tr.root.m_go.asset; }

	// ---- reflection ----
	static Dictionary<(Type, string), MethodInfo> life = new Dictionary<(Type, string), MethodInfo>();
	static Dictionary<(Type, string), MethodInfo[]> named = new Dictionary<(Type, string), MethodInfo[]>();

	static MethodInfo[] Named(Type t, string name) {
		if (!named.TryGetValue((t, name), out MethodInfo[] r)) {
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (MethodInfo m in x.GetMethods(All)) if (m.Name == name && m.GetParameters().Length <= 1) l.Add(m);
			named[(t, name)] = r = l.ToArray();
		}
		return r;
	}
	// The method a message, invoke or coroutine by name reaches: one taking the value if it fits, else none.
	internal static MethodInfo Method(Type t, string name, object arg) {
		MethodInfo zero = null, one = null;
		foreach (MethodInfo m in Named(t, name)) {
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) { if (zero == null) zero = m; }
			else if (one == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg) || ps[0].ParameterType.IsPrimitive && arg is IConvertible)) one = m;
		}
		return arg != null ? one ?? zero : zero ?? one;
	}
	internal static object Invoke(object target, MethodInfo m, object arg) {
		ParameterInfo[] ps = m.GetParameters();
		try {
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, pt);
				args = new[] { arg };
			}
			return m.Invoke(target, args);
		} catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		catch (Exception e) { Debug.LogException(e); }
		return null;
	}
	static void Run(MonoBehaviour b, MethodInfo m, object arg) {
		// Any callback reached here that returns an IEnumerator is run as a coroutine, Awake and
		// Update included, unlike Unity, where Awake and Update cannot act as coroutines and only
		// methods such as Start may.
		if (Invoke(b, m, arg) is IEnumerator e) StartCo(b, e);
	}
	static void Call(Component c, string name) {
		MonoBehaviour b = c as MonoBehaviour;
		if (b == null) return;
		if (!life.TryGetValue((c.GetType(), name), out MethodInfo m)) {
			for (Type x = c.GetType(); m == null && x != typeof(MonoBehaviour); x = x.BaseType)
				m = x.GetMethod(name, All, null, Type.EmptyTypes, null);
			life[(c.GetType(), name)] = m;
		}
		if (m != null) Run(b, m, null);
	}

	// Calls the method on every script of an active object; returns whether any had it.
	internal static bool Send(GameObject g, string name, object value, SendMessageOptions o) {
		bool any = false;
		if (g && g.activeInHierarchy)
			foreach (Component c in g.comps.ToArray()) {
				if (!(c is MonoBehaviour b) || c.m_dead) continue;
				MethodInfo m = Method(c.GetType(), name, value);
				if (m != null) { any = true; Run(b, m, value); }
			}
		if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		return any;
	}

	// ---- life cycle ----
	internal static void Attach(GameObject g, Component c) {
		c.m_go = g;
		g.comps.Add(c);
		if (!building && g.activeInHierarchy && InScene(g)) WakeComp(c);
	}
	static void WakeComp(Component c) {
		if (c.m_dead || !c.m_go.activeInHierarchy) return;
		if (c is MonoBehaviour b) {
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.m_enabled && !b.live && !b.m_dead && b.m_go.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
		} else if (!c.live && (!(c is Behaviour h) || h.m_enabled)) { c.live = true; c.EngineEnable(); }
	}
	static void SleepComp(Component c) {
		if (!c.live) return;
		c.live = false;
		if (c is MonoBehaviour) Call(c, "OnDisable");
	}
	static void Wake(GameObject g) {
		foreach (Component c in g.comps.ToArray()) WakeComp(c);
		foreach (Transform t in g.m_tr.kids.ToArray()) if (t.m_go.activeInHierarchy) Wake(t.m_go);
	}
	static void Sleep(GameObject g) {
		foreach (Component c in g.comps.ToArray()) { SleepComp(c); if (c is MonoBehaviour b) StopCos(b); }
		foreach (Transform t in g.m_tr.kids.ToArray()) Sleep(t.m_go);
	}
	internal static void ActiveChanged(GameObject g, bool was) {
		if (building || g.m_dead || !InScene(g)) return;
		bool now = g.activeInHierarchy;
		if (now && !was) Wake(g);
		else if (was && !now) Sleep(g);
	}
	internal static void EnabledChanged(Behaviour b) {
		if (building || b.m_dead || !InScene(b.m_go)) return;
		if (b.m_enabled) WakeComp(b); else SleepComp(b);
	}
	// After a scene is built: Awake and OnEnable for what is active, as a scene load does.
	static void Sync() {
		foreach (GameObject g in objects.ToArray()) {
			if (g.m_dead || !InScene(g)) continue;
			if (g.activeInHierarchy) foreach (Component c in g.comps.ToArray()) WakeComp(c);
			else foreach (Component c in g.comps.ToArray()) SleepComp(c);
		}
	}
	internal static void MakePrefab(GameObject g) {
		if (g.activeInHierarchy && InScene(g)) Sleep(g);
		g.asset = true;
	}

	// ---- destruction ----
	internal static void Kill(Object o) {
		if (!o) return;
		if (o is GameObject g) {
			if (g.activeInHierarchy && InScene(g)) Sleep(g);
			Bury(g);
			if (g.m_tr.m_parent != null) g.m_tr.m_parent.kids.Remove(g.m_tr);
		} else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
		else if (o is Component c) {
			SleepComp(c);
			Bury(c);
			c.m_go.comps.Remove(c);
		} else o.m_dead = true;
	}
	static void Bury(GameObject g) {
		foreach (Component c in g.comps.ToArray()) Bury(c);
		foreach (Transform t in g.m_tr.kids.ToArray()) Bury(t.m_go);
		g.m_dead = true;
		objects.Remove(g);
	}
	static void Bury(Component c) {
		if (c.m_dead) return;
		if (c is MonoBehaviour b) {
			StopCos(b);
			invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
			if (b.awoken) Call(b, "OnDestroy");
		}
		c.m_dead = true;
	}

	// ---- coroutines and invokes ----
	internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e) {
		if (e == null) return null;
		if (!b.m_go.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
			return null;
		}
		Coroutine c = new Coroutine { owner = b, routine = e };
		cos.Add(c);
		Step(c);
		return c;
	}
	static void Step(Coroutine c) {
		object cur;
		try {
			if (!c.routine.MoveNext()) { Finish(c); return; }
			cur = c.routine.Current;
		} catch (Exception e) { Debug.LogException(e); Finish(c); return; }
		c.wait = cur;
		c.frame = inFrame ? Time.frameCount : Time.frameCount - 1;
		if (cur is WaitForSeconds w) c.until = Time.time + w.seconds;
	}
	static void Finish(Coroutine c) {
		c.done = true;
		cos.Remove(c);
		foreach (Coroutine p in cos.ToArray()) if (p.wait == (object)c && !p.done) Step(p);
	}
	internal static void StopCos(MonoBehaviour b) {
		foreach (Coroutine c in cos.ToArray()) if (ReferenceEquals(c.owner, b)) { c.done = true; cos.Remove(c); }
	}
	// After Update.
	static void RunCos() {
		foreach (Coroutine c in cos.ToArray()) {
			object w = c.wait;
			if (c.done) continue;
			// Anything yielded besides WaitForSeconds, a Coroutine, an AsyncOperation or a WWW
			// waits one frame and resumes after Update, unlike Unity, where WaitForFixedUpdate
			// resumes after the physics step and WaitForEndOfFrame after rendering.
			bool ready = w is WaitForSeconds ? Time.time >= c.until
				: w is Coroutine n ? n.done
				: w is AsyncOperation a ? a.isDone
				: w is WWW www ? www.isDone
				: Time.frameCount > c.frame;
			if (ready) Step(c);
		}
	}
	internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate) {
		invokes.Add(new Invocation { owner = b, method = method, due = Time.time + time, rate = rate });
	}
	static void RunInvokes() {
		foreach (Invocation i in invokes.ToArray()) {
			for (int n = 0; n < 10 && i.due <= Time.time && invokes.Contains(i); n++) {
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				MethodInfo m = Method(i.owner.GetType(), i.method, null);
				if (m == null) {
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
					invokes.Remove(i);
				} else Run(i.owner, m, null);
			}
		}
	}

	// ---- the frame ----
	static void Each(string name) {
		foreach (GameObject g in objects.ToArray())
			if (g.activeInHierarchy)
				foreach (Component c in g.comps.ToArray())
					if (c is MonoBehaviour && c.live && c.started && !c.m_dead) Call(c, name);
	}
	static void Starts() {
		foreach (GameObject g in objects.ToArray())
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && c.live && !c.started && !c.m_dead) { c.started = true; Call(c, "Start"); }
	}
	static void Tick(bool fixedStep) {
		foreach (GameObject g in objects.ToArray())
			foreach (Component c in g.comps.ToArray()) {
				if (!c.live || c.m_dead) continue;
				if (fixedStep) { if (c is Rigidbody r) r.Step(Time.fixedDeltaTime); }
				else if (c is Animation a) a.Tick(Time.deltaTime);
			}
	}
	internal static void Frame() {
		if (inFrame) return;
		inFrame = true;
		try {
			double now = clock.Elapsed.TotalSeconds;
			// Real time since the last frame is capped at 0.1 s before time scaling, unlike Unity,
			// whose Time.maximumDeltaTime cap defaults to about a third of a second.
			Time.Advance((float)Math.Min(now - last, 0.1));
			last = now;
			Input.NextFrame();
			fixedAcc += Time.dt;
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Starts();
				Each("FixedUpdate");
				Input.stepped = true;
				Tick(true);
				if (Host.PhysicsStep != null) Host.PhysicsStep();
				Time.inFixed = false;
			}
			Starts();
			Each("Update");
			RunInvokes();
			RunCos();
			Tick(false);
			Each("LateUpdate");
			Predicate<KeyValuePair<Object, float>> due = d => d.Value < 0 || Time.time >= d.Value;
			List<KeyValuePair<Object, float>> dying = destroys.FindAll(due);
			destroys.RemoveAll(due);
			foreach (KeyValuePair<Object, float> d in dying) Kill(d.Key);
			foreach (AsyncOperation op in loads.ToArray()) {
				// An async load is held through the frame whose count it was requested under and
				// loads at the end of the next one; its progress stays 0 until then and jumps to
				// 1, unlike Unity, which reports growing progress while loading.
				if (op.async && op.frame >= Time.frameCount) continue;
				loads.Remove(op);
				Load(op.index);
				op.done = true;
				op.progress = 1;
			}
		} finally {
			Time.inFixed = false;
			Time.frameCount++;
			inFrame = false;
		}
	}

	// ---- scenes ----
	internal static AsyncOperation RequestLoad(int index, string name, bool async) {
		if (name != null) foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) index = s.Key;
		if (!scenes.ContainsKey(index)) {
			Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
			return null;
		}
		AsyncOperation op = new AsyncOperation { index = index, frame = Time.frameCount, async = async };
		if (!async && !inFrame) { Load(index); op.done = true; op.progress = 1; }
		else loads.Add(op);
		return op;
	}
	static void Load(int index) {
		foreach (GameObject g in objects.ToArray()) if (!g.m_dead && g.m_tr.m_parent == null && !g.keep && !g.asset) Kill(g);
		Application.loadedLevel = index;
		Application.loadedLevelName = scenes[index].Key;
		building = true;
		try { scenes[index].Value(); } catch (Exception e) { Debug.LogException(e); } finally { building = false; }
		Sync();
	}
	internal static void Reset() {
		loads.Clear();
		destroys.Clear();
		for (int n = 0; n < 3 && objects.Count > 0; n++)
			foreach (GameObject g in objects.ToArray()) if (!g.m_dead && g.m_tr.m_parent == null) Kill(g);
		foreach (GameObject g in objects) { g.m_dead = true; foreach (Component c in g.comps) c.m_dead = true; }
		objects.Clear();
		cos.Clear();
		invokes.Clear();
		Time.Reset();
		Input.Reset();
		Screen.Reset();
		Physics.Reset();
		Application.loadedLevel = -1;
		Application.loadedLevelName = "";
		Application.quit = false;
		Application.url = null;
		PlayerPrefs.Reload();
		fixedAcc = 0;
		last = clock.Elapsed.TotalSeconds;
	}

	// ---- Instantiate ----
	internal static Object Clone(Object orig, bool placed, Vector3 pos, Quaternion rot) {
		if (!orig) throw new ArgumentException("The Object you want to instantiate is null.");
		GameObject src = orig as GameObject ?? (orig as Component)?.m_go;
		if (src == null) { Object o = orig.Copy(); o.name = orig.name + "(Clone)"; return o; }
		Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		bool wasBuilding = building;
		building = true;
		GameObject copy;
		try {
			copy = CloneTree(src, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
		} finally { building = wasBuilding; }
		copy.name = src.name + "(Clone)";
		copy.m_tr.lp = placed ? pos : src.m_tr.position;
		copy.m_tr.lr = placed ? rot : src.m_tr.rotation;
		if (!building && copy.activeInHierarchy) Wake(copy);
		return orig is GameObject ? copy : map[orig];
	}
	static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map) {
		GameObject g = new GameObject(s.name) { layer = s.layer, tag = s.tag, m_active = s.m_active };
		map[s] = g;
		map[s.m_tr] = g.m_tr;
		g.m_tr.lp = s.m_tr.lp;
		g.m_tr.lr = s.m_tr.lr;
		g.m_tr.ls = s.m_tr.ls;
		if (parent != null) { g.m_tr.m_parent = parent; parent.kids.Add(g.m_tr); }
		foreach (Component c in s.comps.ToArray()) {
			if (c is Transform || c.m_dead) continue;
			Component n = (Component)Activator.CreateInstance(c.GetType(), true);
			if (c is Behaviour cb) ((Behaviour)n).m_enabled = cb.m_enabled;
			Attach(g, n);
			map[c] = n;
		}
		foreach (Transform t in s.m_tr.kids.ToArray()) CloneTree(t.m_go, g.m_tr, map);
		return g;
	}
	static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	static bool IsDelegate(Type t) {
		if (typeof(Delegate).IsAssignableFrom(t)) return true;
		if (t.IsArray) return IsDelegate(t.GetElementType());
		if (t.IsGenericType) foreach (Type a in t.GetGenericArguments()) if (IsDelegate(a)) return true;
		return false;
	}
	// Copies every instance field declared below the engine's base classes; references into the
	// original hierarchy go to the clone's counterparts (also inside arrays, lists, serializable classes).
	static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth) {
		// Every instance field is copied, private ones too, except [NonSerialized] and
		// delegate-typed fields, and dictionaries and other unhandled reference types end up
		// shared with the original; Unity's Instantiate copies only serialized fields (public or
		// [SerializeField]), leaving the rest at their constructor values.
		for (Type t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !IsDelegate(f.FieldType)) f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
	}
	static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
		if (v == null || v is string || v.GetType().IsValueType) return v;
		if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
		if (depth > 8) return v;
		Type t = v.GetType();
		if (v is Array a) {
			Array r = (Array)a.Clone();
			if (!t.GetElementType().IsValueType) for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
			return r;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			IList r = (IList)Activator.CreateInstance(t);
			foreach (object x in (IList)v) r.Add(CopyValue(x, map, depth + 1));
			return r;
		}
		if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")) {
			object r = shallow.Invoke(v, null);
			CopyFields(v, r, map, depth + 1);
			return r;
		}
		return v;
	}
}
}
