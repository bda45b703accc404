using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main menu whose items are matched by object name, such as "1PLAY" or "6EXIT".
/// </summary>
public class MainMenuPanel : BasePanel
{
	public List<GameObject> MenuItems;
	public GameObject DevNotes;
	private int m_menuIndex = 0;

	/// <summary>
	/// DevNotes starts hidden here, and OnEnable decides whether to show it.
	/// </summary>
	private void Awake ()
	{
		DevNotes.gameObject.SetActive (false);
		foreach (GameObject go in MenuItems) {
			// Handlers are added with += so any other listeners on the items are kept.
			UIEventListener.Get (go).onClick += OnButtonClick;
			UIEventListener.Get (go).onHover += OnButtonMouseOver;
		}
	}
	private void Start ()
	{
		m_menuIndex = 0;
		// MenuItems must hold at least one item, or indexing 0 throws.
		MenuItems [0].SendMessage ("OnHover", true);
	}

	
	#region Event Handling

	/// <summary>
	/// Each time the menu reopens, the selection goes back to the first item.
	/// </summary>
	public override void OnEnable ()
	{
		base.OnEnable ();
		m_menuIndex = 0;
		MenuItems [0].SendMessage ("OnHover", true);

		// DevNotes only shows on OUYA when neither the saved flag nor the purchase state marks the
		// full game as unlocked.
		if (OuyaSDK.IsOUYA ()) {
			if ((PlayerPrefs.HasKey ("FULL_GAME_UNLOCKED") && PlayerPrefs.GetInt ("FULL_GAME_UNLOCKED") == 1) ||
			    MenuSystemHandler.PurchaseState == MenuSystemHandler.PurchaseStates.FULL_GAME_UNLOCKED) {
				DevNotes.gameObject.SetActive (false);
			} else {
				DevNotes.gameObject.SetActive (true);
			}
		} else {
			DevNotes.gameObject.SetActive (false);
		}
	}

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
			// The selection stops at the ends of the list and does not wrap.
			if (m_menuIndex > 0) {
				ClearHovers ();
				m_menuIndex--;
				MenuItems [m_menuIndex].SendMessage ("OnHover", true);
			}
		}
		//dpad down
		if (button == OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN && 
			buttonState == OuyaSDK.InputAction.KeyDown) {
			if (m_menuIndex + 1 < MenuItems.Count) {
				ClearHovers ();
				m_menuIndex++;
				MenuItems [m_menuIndex].SendMessage ("OnHover", true);
			}
		}
		//only check 'O' KeyUp for the exit menu item
		//otherwise it triggers too soon when you press
		//'O' in game
		if (button == OuyaSDK.KeyEnum.BUTTON_O && 
			buttonState == OuyaSDK.InputAction.KeyDown && 
			!MenuItems [m_menuIndex].name.Equals ("6EXIT")) {
			OnButtonClick (MenuItems [m_menuIndex].name);
		}
		if (button == OuyaSDK.KeyEnum.BUTTON_O && 
			buttonState == OuyaSDK.InputAction.KeyUp && 
			MenuItems [m_menuIndex].name.Equals ("6EXIT")) {
			OnButtonClick (MenuItems [m_menuIndex].name);
		}
		// Only A or Y presses during Pause or Play close the menu and force the game into Play.
		if (button == OuyaSDK.KeyEnum.BUTTON_A || 
			button == OuyaSDK.KeyEnum.BUTTON_Y) {
			if (buttonState == OuyaSDK.InputAction.KeyDown) {
				if (null != GameLogic.Singleton &&
					(GameLogic.GameStates.Pause == GameLogic.Singleton.GameState ||
						GameLogic.GameStates.Play == GameLogic.Singleton.GameState)) {
					//if we get an A or Y down event and gamelogic is 
					//out of Pause state, go ahead and switch
					GameLogic.Singleton.GameState = GameLogic.GameStates.Play;
					MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.NONE);
				}
			}
		}
	}

	/// <summary>
	/// Finds the hovered item by name; with duplicate names the last match wins, and with no match
	/// the index stays unchanged.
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
		// Names are compared upper-cased, so matching ignores case; unknown names do nothing.
		switch (name.ToUpper ()) {
			case "1PLAY":
				//start the game, check for existing game play session first
				if (PlayerPrefs.HasKey ("CurrentLevel")) {
					LoadEvent.loadEvent (PlayerPrefs.GetInt ("CurrentLevel"), LoadEvent.LoadStates.START);
				} else {
					LoadEvent.loadEvent (2, LoadEvent.LoadStates.START);
				}
				break;
			case "2LEVELS":
				
				//show all the level thumbnails
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.LEVELSELECT);
				break;
			case "3OPTIONS":
				
				//show all the options buttons
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.OPTIONS);
				break;
			case "4AWARDS":

				//show all awards panel
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.AWARDS);
				break;
			case "5STORE":
				
				//shows all store options
				MenuSystemEvent.menuEvent (MenuSystemEvent.MenuStates.STORE);
				break;
			case "6EXIT":

				//exit the game
				if (!Application.isEditor) {
					// Time scale goes back to 1 because WaitForSeconds uses scaled time and would
					// never finish while the game is paused at 0.
					Time.timeScale = 1.0f;
					StartCoroutine ("QuitAfterSeconds");
				} else {
					// In the editor, quitting is only logged.
					Debug.Log ("Quitting Application");
				}
				break;
		}
	}

	private IEnumerator QuitAfterSeconds ()
	{
		yield return new WaitForSeconds (1.5f);
		Application.Quit ();
	}
	#endregion

	#region Supporting methods

	/// <summary>
	/// Removes the highlight from every item before the next one is highlighted.
	/// </summary>
	private void ClearHovers ()
	{
		foreach (GameObject go in MenuItems) {
			go.SendMessage ("OnHover", false);      
		}
	}

	#endregion
}
