/*
 * Two-choice prompt whose cursor index picks SkipDownload (0) or StartDownload (1) on
 * SplashTransition. Mouse hover sets the index by button name, and a click is replayed as an O
 * press, so pad and mouse input both go through HandleButtonEvents.
 */
using UnityEngine;
using System.Collections.Generic;
using static OuyaSDK;

public class ContentDownloadPanel : BasePanel {

	public List<GameObject> buttons;
	
	private int mButtonIndex;
	
	void Awake()
	{
		foreach (GameObject go in buttons) {
			UIEventListener.Get (go).onHover += HandleHoverButton;
			UIEventListener.Get (go).onClick += HandleButtonPress;
		}
	}
	
	void HandleButtonPress(GameObject go) {
		HandleButtonEvents(OuyaPlayer.player1, KeyEnum.BUTTON_O, InputAction.KeyDown);
	}
	
	void HandleHoverButton(GameObject go, bool state) {	
		if (state) {
			if (go.name == "Skip") {
				mButtonIndex = 0;
			}
			if (go.name == "Proceed") {
				mButtonIndex = 1;
			}
		}
	}

	/// <summary>
	/// Overrides without calling the base, so the legend is left alone; the inherited OnDisable
	/// still removes this listener. The cursor starts on index 1.
	/// </summary>
	public override void OnEnable ()
	{
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener(HandleButtonEvents);

		mButtonIndex = 1;
		buttons[mButtonIndex].SendMessage("OnHover", true);
	}	

	/// <summary>
	/// Unlike the base, no player or menu-state filter is applied, so presses from any player act
	/// here.
	/// </summary>
	public override void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState)
	{
		
		Debug.Log(string.Format("player:{0} button:{1} buttonState:{2}", player, button, buttonState));
		
		if (button == KeyEnum.BUTTON_DPAD_RIGHT && buttonState == InputAction.KeyDown) {
			// Stops at the last button; each move clears all hovers first, so only one button
			// shows as hovered.
			if(mButtonIndex < buttons.Count-1){
				UnHoverAll();
				mButtonIndex++;	
				buttons[mButtonIndex].SendMessage("OnHover", true);
			}
		}
		
		if (button == KeyEnum.BUTTON_DPAD_LEFT && buttonState == InputAction.KeyDown) {
			if(mButtonIndex > 0){
				UnHoverAll();
				mButtonIndex--;
				buttons[mButtonIndex].SendMessage("OnHover", true);			
			}
		}
		
		if (button == KeyEnum.BUTTON_O && buttonState == InputAction.KeyDown) {
			if(mButtonIndex == 0){
				SplashTransition.Singleton.SkipDownload();
			}else if (mButtonIndex == 1){
				SplashTransition.Singleton.StartDownload();
			}	
		}
		
		
	}
	
	void UnHoverAll () {
		foreach (GameObject go in buttons) {
			// DontRequireReceiver keeps buttons without an OnHover handler from raising an error.
			go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
