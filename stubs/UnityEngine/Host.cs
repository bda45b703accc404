// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Host hooks (not engine API): what the console start and the tests use to drive the stand-in.
using System;

namespace UnityEngine {

public static class Host {
	// null/"desktop", "ouya" or "android": what SystemInfo reports.
	public static string Device;
	public static bool QuitRequested { get { return Application.quit; } }
	public static string LastOpenedURL { get { return Application.url; } }

	public static void RegisterScene(int index, string name, Action build) { Engine.scenes[index] = new System.Collections.Generic.KeyValuePair<string, Action>(name, build); }
	// Destroys every object (OnDestroy runs) and clears input, pending invokes, coroutines and loads;
	// time scale 1, no level loaded; scenes stay registered; PlayerPrefs are read again from the file.
	public static void Reset() { Engine.Reset(); }
	// Called after each physics step, where the engine sends OnTriggerStay for what overlaps.
	public static Action PhysicsStep;
	public static void Frame() { Engine.Frame(); }
	public static void Key(KeyCode key) { Input.Press(key); }
	public static void Axis(string name, float value) { Input.SetAxis(name, value); }
	public static void Mouse(float x, float y) { Input.SetMouse(x, y); }
	public static void Joystick(string name) { Input.AddJoystick(name); }
	// Between two active objects. OnTriggerEnter/Stay/Exit: target's scripts get other's collider (one is
	// added if missing) and other's get target's; OnCollisionEnter/Stay/Exit: each gets a Collision naming the other.
	public static void Contact(string message, GameObject target, GameObject other) {
		if (!target || !other || !target.activeInHierarchy || !other.activeInHierarchy) return;
		if (message.StartsWith("OnTrigger")) {
			Collider tc = ColliderOf(target), oc = ColliderOf(other);
			Engine.Send(target, message, oc, SendMessageOptions.DontRequireReceiver);
			Engine.Send(other, message, tc, SendMessageOptions.DontRequireReceiver);
		} else {
			Collision a = Hit(other), b = Hit(target);
			Engine.Send(target, message, a, SendMessageOptions.DontRequireReceiver);
			Engine.Send(other, message, b, SendMessageOptions.DontRequireReceiver);
		}
	}
	// Marks an object made by a scene builder as a prefab: outside the scene (no life cycle, not
	// found by Find, kept across loads) until Instantiate makes a live copy of it.
	public static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }

	static Collider ColliderOf(GameObject g) { Collider c = g.collider; return c ? c : g.AddComponent<SphereCollider>(); }
	static Collision Hit(GameObject other) {
		return new Collision { gameObject = other, transform = other.transform, rigidbody = other.rigidbody };
	}
}
}
