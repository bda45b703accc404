// Stands in for NGUI 2.x's NGUITools.SetActive and TweenColor (a widget's colour moved to a target
// over a duration of scaled time, ending exactly on it).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

public class TweenColor : MonoBehaviour
{
	Color mFrom, mTo;
	float mDuration, mFactor;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tc = go.GetComponent<TweenColor>();
		if (tc == null) tc = go.AddComponent<TweenColor>();
		UIWidget w = go.GetComponent<UIWidget>();
		tc.mFrom = w != null ? w.color : color;
		tc.mTo = color;
		tc.mDuration = duration;
		tc.mFactor = 0f;
		tc.enabled = true;
		if (duration <= 0f) tc.Sample(1f);
		return tc;
	}

	void Update()
	{
		mFactor += Time.deltaTime / mDuration;
		Sample(mFactor);
	}

	void Sample(float t)
	{
		if (t >= 1f) t = 1f;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
			w.color = t == 1f ? mTo : new Color(mFrom.r + (mTo.r - mFrom.r) * t, mFrom.g + (mTo.g - mFrom.g) * t,
				mFrom.b + (mTo.b - mFrom.b) * t, mFrom.a + (mTo.a - mFrom.a) * t);
		if (t == 1f) enabled = false;
	}
}
