/*
 * Sends player one's A button as a key-down to the game logic when a press on this widget is
 * released.
 */
using UnityEngine;

public class NGUIRetract : MonoBehaviour 
{
	void Start ()
	{
		UIEventListener.Get(gameObject).onPress += OnPressButton;
	}

	void OnPressButton(GameObject go, bool state)
	{
		if(!state)
		{
			GameLogic.Singleton.HandleButtonEvents(OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_A, OuyaSDK.InputAction.KeyDown);
		}
	}
	
	void Update () {
	
	}
}
