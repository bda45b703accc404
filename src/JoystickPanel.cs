/*
 * Choice screen for the joystick override. The D-pad moves a cursor over Buttons, O applies the
 * cursor's choice, A forces the override on and Y toggles the remember checkbox. It subscribes in
 * Start and unsubscribes in OnDestroy, so it listens for its whole lifetime and gates input by the
 * JOYSTICK menu state. When remember is set, choices are also written to PlayerPrefs, and every
 * choice ends by raising the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using static OuyaSDK;

public class JoystickPanel : MonoBehaviour
{
		public List<GameObject> Buttons;
		public GameObject RememberCheckBox;      
		
		/// <summary>
		/// Starts at 1, the entry that turns the override off when chosen.
		/// </summary>
		private int m_CursorIndex = 1;
		private bool m_Remember = false;

		void Awake ()
		{
			foreach (GameObject go in Buttons) {
				UIEventListener.Get (go).onClick = this.OnButtonClick;
				UIEventListener.Get (go).onHover = this.OnButtonMouseOver;
			}
			
			UIEventListener.Get(RememberCheckBox).onSelect = this.OnActivate;
		}

		void Start ()
		{
			OuyaInputManager.OuyaButtonEvent.addButtonEventListener (HandleButtonEvents);
			Buttons [m_CursorIndex].SendMessage ("OnHover", true);
		}

		private void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState)
		{			
			if (player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != MenuSystemEvent.MenuStates.JOYSTICK) {
				return;
			}
				
			if (button == KeyEnum.BUTTON_DPAD_LEFT && buttonState == InputAction.KeyDown) {
				if (m_CursorIndex > 0) {
					ClearHovers ();
					m_CursorIndex--;
					Buttons [m_CursorIndex].SendMessage ("OnHover", true);
				}
			} else if (button == KeyEnum.BUTTON_DPAD_RIGHT && buttonState == InputAction.KeyDown) {
				if (m_CursorIndex + 1 < Buttons.Count) {
					ClearHovers ();
					m_CursorIndex++;
					Buttons [m_CursorIndex].SendMessage ("OnHover", true);
				}		
			}
			
			// A ignores the cursor and always sets the override on.
			if (button == KeyEnum.BUTTON_A && buttonState == InputAction.KeyDown) {	
				MenuSystemHandler.OverrideJoystick = true;
				
				if(m_Remember){              
              		PlayerPrefs.SetInt("OverrideJoystick", 1);
					PlayerPrefs.SetInt("RememberJoystickSettings", 1);
				}
				
				MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
			}

			if (button == KeyEnum.BUTTON_O && buttonState == InputAction.KeyDown) {	
				OnButtonClick(Buttons[m_CursorIndex]);
			}
			
		    if (button == KeyEnum.BUTTON_Y && buttonState == InputAction.KeyDown) {
				// Sends OnClick to the checkbox object so it toggles as if clicked.
				RememberCheckBox.SendMessage("OnClick",true, SendMessageOptions.DontRequireReceiver);
		    }
		}
		
		private void OnButtonMouseOver(GameObject go, bool isHover){
			
			if(isHover){
				int count = 0;
				foreach(GameObject tmp in this.Buttons)
				{
					// Matches by name, so if names repeat the last match wins.
					if(go.name == tmp.name){
						m_CursorIndex = count;
					}	
					count ++;
				}
				
			}	
			
		}
		
		private void OnButtonClick (GameObject go)
		{
			
			// Index 1 turns the override off and every other index turns it on; for example,
			// cursor 0 sets OverrideJoystick true and, if remembered, stores 1.
			if(m_CursorIndex == 1){
				MenuSystemHandler.OverrideJoystick = false;
				if(m_Remember){
					PlayerPrefs.SetInt("OverrideJoystick", 0);
					PlayerPrefs.SetInt("RememberJoystickSettings", 1);
				}
			}
			else{
				MenuSystemHandler.OverrideJoystick = true;
				
				if(m_Remember){
					PlayerPrefs.SetInt("OverrideJoystick", 1);
					PlayerPrefs.SetInt("RememberJoystickSettings", 1);
				}
			}
			
			MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
        }

        public void OnActivate(GameObject go, bool isChecked){
			
			// Reads the checkbox component rather than the isChecked argument. Unchecking deletes
			// only the remember flag and leaves any stored OverrideJoystick value.
			if(go.GetComponent<UICheckbox>().isChecked){
				m_Remember = true;
			}else{
				m_Remember = false;
				PlayerPrefs.DeleteKey("RememberJoystickSettings");
			}
		}
        private void ClearHovers ()
		{
			foreach (GameObject go in Buttons) {
				go.SendMessage ("OnHover", false);
			}	
		}

        void OnDestroy ()
		{		
			OuyaInputManager.OuyaButtonEvent.removeButtonEventListener (HandleButtonEvents);
			OuyaInputManager.initKeyStates ();
		}

}
