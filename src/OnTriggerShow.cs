/*
 * While the blob is inside the trigger, shows the input hint that matches the active control
 * scheme, and hides it on exit. For touch, the marker and the touch control are shown and hidden
 * together. m_isShowing records this state, so that menu events can hide the hint on the main or
 * pause menu and restore it when the menu state returns to NONE. The listener registered in Start
 * is removed in OnDestroy.
 */
using UnityEngine;

public class OnTriggerShow : MonoBehaviour 
{
	public GameObject ObjectToShowJoystick;
	public GameObject ObjectToShowMouse;
	public GameObject ObjectToShowTouch_Marker;
	public GameObject ObjectToShowTouch_Control;

	GameObject m_objectToShow;
	bool m_isShowing = false;

	void Start()
	{
		MenuSystemEvent.addEventListener(HandleMenuEvent);

		// Joystick takes priority over mouse; if neither is enabled, the touch marker is chosen.
		if(GameLogic.Singleton.EnableJoyStick) {
			m_objectToShow = ObjectToShowJoystick;
		}else if(GameLogic.Singleton.EnableMouseUI) {
			m_objectToShow = ObjectToShowMouse;
		}else {
			m_objectToShow = ObjectToShowTouch_Marker;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name == "MainBlob" || (other.transform.parent && other.transform.parent.name =="MainBlob"))
		{
			if(null != m_objectToShow) //Track if Shown for Later
			{
				if(m_objectToShow != ObjectToShowTouch_Marker)
				{
					m_isShowing = true;
					m_objectToShow.gameObject.SetActive(true);
				}
				else
				{
					m_isShowing = true;
					m_objectToShow.gameObject.SetActive(true);
					ObjectToShowTouch_Control.gameObject.SetActive(true);
				}
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.name == "MainBlob" || (other.transform.parent && other.transform.parent.name =="MainBlob"))
		{
			if(null != m_objectToShow)
			{
				if(m_objectToShow != ObjectToShowTouch_Marker)
				{
					m_isShowing = false;
					m_objectToShow.gameObject.SetActive(false);
				}
				else
				{
					m_isShowing = false;
					m_objectToShow.gameObject.SetActive(false);
					ObjectToShowTouch_Control.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only m_objectToShow is toggled here, so for touch the control object keeps its state across
	/// menus.
	/// </summary>
	void HandleMenuEvent(MenuSystemEvent.MenuStates MainMenuState)
	{
		if(MainMenuState == MenuSystemEvent.MenuStates.NONE)
		{
			if(m_isShowing) {
				m_objectToShow.gameObject.SetActive(true);
			}
		}
		
		if(MainMenuState == MenuSystemEvent.MenuStates.MAIN 
		   || MainMenuState == MenuSystemEvent.MenuStates.PAUSE) 
		{
			if(m_isShowing) {
				m_objectToShow.gameObject.SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		MenuSystemEvent.removeEventListener(HandleMenuEvent);
	}
}
