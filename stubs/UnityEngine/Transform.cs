// Stand-in for the Unity engine (UnityEngine), written for this project: no rendering, no physics.
// Transform with a real parent chain: world position, rotation and scale are computed through parents.
using System.Collections.Generic;

namespace UnityEngine {

public class Transform : Component {
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform m_parent;
	internal List<Transform> kids = new List<Transform>();
	internal Transform() { }

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 position {
		get { return m_parent == null ? lp : m_parent.TransformPoint(lp); }
		set { lp = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return m_parent == null ? lr : m_parent.rotation * lr; }
		set { lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
	}
	/// <summary>
	/// World scale here is the per-axis product of the local scales up the parent chain, and
	/// rotation is ignored. Unity derives lossyScale from the world matrix, so the two give
	/// different results under rotated, non-uniformly scaled parents.
	/// </summary>
	public Vector3 lossyScale { get { return m_parent == null ? ls : Vector3.Scale(m_parent.lossyScale, ls); } }

	// Setting the parent keeps the world position, rotation and scale.
	public Transform parent {
		get { return m_parent; }
		set {
			if (ReferenceEquals(value, m_parent)) return;
			for (Transform t = value; t != null; t = t.m_parent) if (t == this) { Debug.LogError("Cannot parent a transform under itself"); return; }
			bool was = m_go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (m_parent != null) m_parent.kids.Remove(this);
			m_parent = value;
			if (value != null) value.kids.Add(this);
			position = wp;
			rotation = wr;
			Vector3 s = value == null ? Vector3.one : value.lossyScale;
			ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			Engine.ActiveChanged(m_go, was);
		}
	}
	static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

	public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
	public int childCount { get { return kids.Count; } }
	public Transform GetChild(int index) { return kids[index]; }
	// A child by name, or by a path "a/b" below this transform; inactive children count.
	public Transform Find(string name) {
		Transform t = this;
		foreach (string part in name.Split('/')) {
			t = t.kids.Find(k => k.m_go.name == part);
			if (t == null) return null;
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
	public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
}
}
