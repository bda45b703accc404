using UnityEngine;

public class TransformUtil {
	/// <summary>
	/// Depth-first search that returns the first T on t itself or any descendant, inactive ones
	/// included, or null if none is found.
	/// </summary>
	public static T SafeGetComponentInChildren<T>(Transform t) where T: Component {
		return InnerGetComponentInChildren<T>(t);
	}
	
	private static T InnerGetComponentInChildren<T>(Transform t) where T: Component {
		GameObject tGameObject = t.gameObject;
		if (null == tGameObject) {
			return null;
		}
		T component = t.gameObject.GetComponent<T>();
		// Unity's bool conversion treats a destroyed component as missing too.
		if (component) {
			return component;
		}
		
		// look thru children
		for (int i=0; i < tGameObject.transform.childCount; i++) {
			Transform childTransform = tGameObject.transform.GetChild(i);
			GameObject childGameObject = childTransform.gameObject;
			if (childGameObject) {
				component = InnerGetComponentInChildren<T>(childTransform);
				if (component) {
					return component;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Method will recursively look for a child Transform with tag.
	/// </summary>
	/// <returns>
	/// The child transform with tag.
	/// </returns>
	/// <param name='t'>
	/// T.
	/// </param>
	/// <param name='tag'>
	/// Tag.
	/// </param>
	public static Transform GetTagInChildren(Transform t, string tag) {
		GameObject tGameObject = t.gameObject;
		if (null == tGameObject) {
			return null;
		}
		if (t.gameObject.tag.Equals(tag)) {
			return t;
		}
		for (int i=0; i < tGameObject.transform.childCount; i++) {
			Transform childTransform = tGameObject.transform.GetChild(i);
			GameObject childGameObject = childTransform.gameObject;
			if (childGameObject) {
				Transform taggedTransform = GetTagInChildren(childTransform, tag);
				if (taggedTransform) {
					return taggedTransform;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Method will recursively look for a child Transform with the gameObject name
	/// </summary>
	/// <returns>
	/// The child tranform with the given gameObject name
	/// </returns>
	/// <param name='t'>
	/// T.
	/// </param>
	/// <param name='gameObjectName'>
	/// Game object name.
	/// </param>
	public static Transform GetNameInChildren(Transform t, string gameObjectName) {
		GameObject tGameObject = t.gameObject;
		if (null == tGameObject) {
			return null;
		}
		if (t.gameObject.name.Equals(gameObjectName)) {
			return t;
		}
		for (int i=0; i < tGameObject.transform.childCount; i++) {
			Transform childTransform = tGameObject.transform.GetChild(i);
			GameObject childGameObject = childTransform.gameObject;
			if (childGameObject) {
				Transform namedObjectTransform = GetNameInChildren(childTransform, gameObjectName);
				if (namedObjectTransform) {
					return namedObjectTransform;
				}
			}
		}
		return null;
	}
	
}
