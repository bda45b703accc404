/*
 * Pause-menu panel that takes both pointer events from UIEventListener and controller input from
 * player one. Awake hooks click and hover on each menu item. The D-pad moves m_menuIndex and sends
 * OnHover messages, while pointer hover only updates the index. The selected item is dispatched by
 * its GameObject name, which must match a switch case such as "3LEVELS", to resume play, reload
 * the current scene, open another menu state or quit. Resuming sets Time.timeScale back to 1
 * before GameLogic is set to Play and the menus are closed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainMenuPausePanel : BasePanel
{
    public List<GameObject> MenuItems;
    private int m_menuIndex = 0;
	
	// Use this for initialization
	private void Awake ()
	{
		foreach (GameObject go in MenuItems) {
			UIEventListener.Get (go).onClick += OnButtonClick;
			UIEventListener.Get (go).onHover += OnButtonMouseOver;
		}
	}
	public override void OnEnable ()
	{
		base.OnEnable ();
		m_menuIndex = 0;
		// Assumes MenuItems has at least one entry; the first item is highlighted again every time
		// the panel is shown.
		MenuItems [0].SendMessage ("OnHover", true);
	}

	#region Event Handling

	public override void HandleButtonEvents (OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState)
	{
		//only accept input from player1 and if the menu state is current
		if (player != OuyaSDK.OuyaPlayer.player1 ||
            MenuSystemHandler.Singleton.State != this.MenuState) {
			return;
		}

		//dpad up
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_UP && 
			buttonState == OuyaSDK.InputAction.KeyDown) {
            // Stops at the top item, so the index never goes below 0.
            if (m_menuIndex > 0) {
                ClearHovers();
                m_menuIndex--;
                MenuItems[m_menuIndex].SendMessage("OnHover", true);
            }
		}
		//dpad down
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN && 
			buttonState == OuyaSDK.InputAction.KeyDown) {
            // Stops at the last item; for example, with 6 items the index can reach 5 but not 6.
            if (m_menuIndex + 1 < MenuItems.Count) {
                ClearHovers();
                m_menuIndex++;
                MenuItems[m_menuIndex].SendMessage("OnHover", true);
            }
		}
		if (button == OuyaSDK.KeyEnum.BUTTON_O && 
			buttonState == OuyaSDK.InputAction.KeyDown) {
			// O acts on KeyDown for every item here, including the exit item.
			OnButtonClick (MenuItems [m_menuIndex].name);
		}
		if (button == OuyaSDK.KeyEnum.BUTTON_A || button == OuyaSDK.KeyEnum.BUTTON_Y) {
			if (buttonState == OuyaSDK.InputAction.KeyDown) {
				// Without a GameLogic instance, A and Y do nothing.
				if (null != GameLogic.Singleton) {
					Debug.Log (string.Format ("GameState:{0}", GameLogic.Singleton.GameState));
					// Unlike resume by click, this also leaves the PopupMenu state.
					if (GameLogic.GameStates.Pause == GameLogic.Singleton.GameState ||
						GameLogic.GameStates.Play == GameLogic.Singleton.GameState ||
						GameLogic.GameStates.PopupMenu == GameLogic.Singleton.GameState) {
						//if we get an A or Y down event and gamelogic is 
						//out of Pause state, go ahead and switch
						if (Time.timeScale != 1.0f) {
							// Playing with a timeScale other than 1 would run slowed or frozen, so
							// it is reset before switching to Play.
							Time.timeScale = 1.0f;
						}
						GameLogic.Singleton.GameState = GameLogic.GameStates.Play;
						MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.NONE);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Pointer hover only records the index of the item whose name matches; it sends no OnHover
	/// itself. With duplicate names, the last match wins.
	/// </summary>
	public void OnButtonMouseOver (GameObject button, bool isHover)
	{ 
		if (isHover) {
            int index = 0;
            foreach (GameObject go in MenuItems) {
                if (button.name == go.name) {
                    m_menuIndex = index;
                }
                index++;
            }
		} 
	}

	#endregion

	#region Button Handlers

	public void OnButtonClick (GameObject go)
	{
		OnButtonClick (go.name);
	}

	public void OnButtonClick (string name)
	{
		// Names are upper-cased first, so matching ignores case; an unknown name matches no case
		// and does nothing.
		switch (name.ToUpper ()) {
			case "1RESUME":
				//back to game
				if (null != GameLogic.Singleton) {
					if (Time.timeScale != 1.0f) {
						Time.timeScale = 1.0f;
					}
					GameLogic.Singleton.GameState = GameLogic.GameStates.Play;
					MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.NONE);
				}
				break;
			case "2RESTART":
				//start the level over
				LoadEvent.loadEvent (Application.loadedLevel, LoadEvent.LoadStates.START);
			// Closes all menus after requesting a reload of the currently loaded scene index.
			MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.NONE);
				break;
			case "3LEVELS":
				
				//show all the level thumbnails
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.LEVELSELECT);
				break;
			case "4AWARDS":
				
				//show all awards panel
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.AWARDS);
				break;
			case "5OPTIONS":
				
				//show all the options buttons
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.OPTIONS);
				break;
			case "6EXIT":
	
				//exit the game
				if (!Application.isEditor) {
					Time.timeScale = 1.0f;
					// WaitForSeconds runs on scaled time, so timeScale is set to 1 first;
					// otherwise the 1.5-second delay before quitting would not elapse while time
					// is stopped.
					StartCoroutine("QuitAfterSeconds");
				} else {
					// Application.Quit has no effect in the editor, so only a log line is written
					// there.
					Debug.Log ("Quitting Application");
				}
				break;
		}
	}

	private IEnumerator QuitAfterSeconds()
	{
		yield return new WaitForSeconds (1.5f);
		Application.Quit ();
	}

	#endregion

	#region Supporting methods
	/// <summary>
	/// Sends OnHover false to every item so that only the newly selected one stays highlighted.
	/// </summary>
	void ClearHovers ()
	{
		foreach (GameObject go in MenuItems) {
			go.SendMessage ("OnHover", false);      
		}
	}
	#endregion
}
