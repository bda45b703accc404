// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Transform with a real parent chain: world position, rotation and scale are computed through parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public enum Space { World, Self }

public class Transform : Component, IEnumerable {
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform m_parent;
	internal List<Transform> kids = new List<Transform>();
	internal Transform() { }

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
	public Vector3 position {
		get { return m_parent == null ? lp : m_parent.TransformPoint(lp); }
		set { lp = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return m_parent == null ? lr : m_parent.rotation * lr; }
		set { lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 lossyScale { get { return m_parent == null ? ls : Vector3.Scale(m_parent.lossyScale, ls); } }
	public Vector3 right { get { return rotation * Vector3.right; } }
	public Vector3 up { get { return rotation * Vector3.up; } }
	public Vector3 forward { get { return rotation * Vector3.forward; } }

	public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
	public void SetParent(Transform p) { SetParent(p, true); }
	public void SetParent(Transform p, bool worldPositionStays) {
		if (ReferenceEquals(p, m_parent)) return;
		for (Transform t = p; t != null; t = t.m_parent) if (t == this) { Debug.LogError("Cannot parent a transform under itself"); return; }
		bool was = m_go.activeInHierarchy;
		Vector3 wp = position, ws = lossyScale;
		Quaternion wr = rotation;
		if (m_parent != null) m_parent.kids.Remove(this);
		m_parent = p;
		if (p != null) p.kids.Add(this);
		if (worldPositionStays) {
			position = wp;
			rotation = wr;
			if (p != null) { Vector3 s = p.lossyScale; ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z)); } else ls = ws;
		}
		Engine.ActiveChanged(m_go, was);
	}
	static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

	public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
	public int childCount { get { return kids.Count; } }
	public Transform GetChild(int index) { return kids[index]; }
	public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
	public void DetachChildren() { foreach (Transform t in kids.ToArray()) t.parent = null; }
	public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	internal IEnumerable<Transform> All() {
		yield return this;
		foreach (Transform k in kids.ToArray()) foreach (Transform t in k.All()) yield return t;
	}
	// A child by name, or by a path "a/b" below this transform; inactive children count.
	public Transform Find(string name) {
		Transform t = this;
		foreach (string part in name.Split('/')) {
			Transform next = null;
			foreach (Transform k in t.kids) if (k.m_go.name == part) { next = k; break; }
			if (next == null) return null;
			t = next;
		}
		return t;
	}
	public Transform FindChild(string name) { return Find(name); }

	public Vector3 TransformPoint(Vector3 p) {
		Vector3 q = lp + lr * Vector3.Scale(ls, p);
		return m_parent == null ? q : m_parent.TransformPoint(q);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 q = Quaternion.Inverse(lr) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - lp);
		return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
	}
	public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
	public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

	public void Translate(Vector3 t, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
	public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
	public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
		Quaternion q = Quaternion.Euler(eulerAngles);
		if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
	}
	public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
	public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) {
		if (relativeTo == Space.Self) lr = lr * Quaternion.AngleAxis(angle, axis); else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
	}
	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
	public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
	public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
}
}
