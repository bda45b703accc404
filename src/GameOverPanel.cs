/*
 * Game-over screen with one button. An O press from player one in this panel's state, or a click,
 * clears the menu state, destroys the whole hierarchy this panel sits under and raises a load
 * event for index 1.
 */
using UnityEngine;
using static OuyaSDK;

public class GameOverPanel : BasePanel {

	public GameObject Button;

	void Awake(){
		// Plain assignment replaces any click handler already set on the button.
		UIEventListener.Get(this.Button).onClick = this.OnButtonClick;
	}

	public override void OnEnable ()
	{
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener(HandleButtonEvents);
	}

	public override void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState)
	{
		if(player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != this.MenuState){
			return;
		}
			
		if (button == KeyEnum.BUTTON_O && buttonState == InputAction.KeyDown) {
			this.OnButtonClick(Button.gameObject);
		}
	}
	
	private void OnButtonClick(GameObject go){
		MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.NONE);
		Destroy (this.gameObject.transform.root.gameObject);
		LoadEvent.loadEvent(1, LoadEvent.LoadStates.START);
	}

}
