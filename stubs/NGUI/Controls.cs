// Stands in for the NGUI 2.x controls: image button, slider, scroll bar, checkbox, button message
// and drag object. They react to the messages the host sends (OnHover, OnClick, OnDrag).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnHover(bool isOver)
	{
		if (target != null) target.spriteName = isOver ? hoverSprite : normalSprite;
	}

	// A hidden button is no longer under the pointer.
	void OnDisable()
	{
		if (target != null) target.spriteName = normalSprite;
	}
}

public class UISlider : MonoBehaviour
{
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	// Clamped to 0..1 and stored; only a change is sent to eventReceiver's functionName.
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	float mValue;

	public float scrollValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;

	// A click toggles the box, then OnSelect carries the new state to this object.
	void OnClick()
	{
		isChecked = !isChecked;
		gameObject.SendMessage("OnSelect", isChecked, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// Sends functionName to target (this object when none), with this object as the argument.
	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag(Vector2 delta)
	{
		if (target != null) target.localPosition += new Vector3(delta.x, delta.y, 0f);
	}
}
