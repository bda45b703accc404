/*
 * Base for menu panels: enabling subscribes HandleButtonEvents to the OUYA button event and sets
 * the control legend, and disabling unsubscribes and resets key states. Input counts only from
 * player one while the menu state equals MenuState; A calls OnClose, which picks the menu to go
 * back to.
 */
using UnityEngine;
using static OuyaSDK;

public class BasePanel : MonoBehaviour {
	public MenuSystemEvent.MenuStates MenuState;
	public GameObject Legend;
	public virtual void OnEnable(){
		NGUITools.SetActive(gameObject, true);
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener(HandleButtonEvents);

		// The legend is hidden when devices are connected and the joystick override is set, or
		// when no device is connected; otherwise its current state is kept.
		if(MenuSystemHandler.Singleton.GetDevices().Count > 0 && MenuSystemHandler.OverrideJoystick){
			Legend.gameObject.SetActive(false);
		}else if(MenuSystemHandler.Singleton.GetDevices().Count == 0){
			Legend.gameObject.SetActive(false);
		}

	}

	public virtual void OnClose(){
		// With a GameLogic singleton present the pause menu is raised, otherwise the main menu.
		if(null != GameLogic.Singleton){
			MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.PAUSE);
		}else{
			MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
		}
	}

	public virtual void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState)
	{
		if(player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != MenuState){
			return;
		}
			
		if (button == KeyEnum.BUTTON_A && buttonState == InputAction.KeyDown) {
			this.OnClose();
		}
		
	}

	public virtual void OnDisable(){
		OuyaInputManager.OuyaButtonEvent.removeButtonEventListener(HandleButtonEvents);
		OuyaInputManager.initKeyStates ();
	}

}
