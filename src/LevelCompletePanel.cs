/*
 * End-of-level screen. On enable it picks the control legend. When a GameLogic singleton exists,
 * it also shows score, best score, time, deaths and the collectible, sets a star rating from
 * thresholds that depend on the level, and updates the unlock and progress keys in PlayerPrefs.
 * Clicks on OptionButtons are raised again as pad presses, so HandleButtonEvents serves both: O
 * loads the next scene, U reloads this one, and Y opens level select.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static OuyaSDK;

public class LevelCompletePanel : MonoBehaviour {

	public List<GameObject> OptionButtons;
	public UILabel LifeTimeDeathsAmount;
	public UILabel BestScoreAmount;
	public UILabel TimeAmount;
	public UILabel DeathsAmount;
	public UILabel Collectible;
	public List<GameObject> StarsOff;
	public List<GameObject> StarsOn;
	public GameObject LegendJoystick;
	public GameObject LegendOther;
		
	private GameLogic m_gameLogic;
	private int m_bestScore;
	private int m_score;
	private int m_Time;
	private int m_deaths;
	private int m_ltDeaths;
	
	void Awake(){
		foreach (GameObject go in OptionButtons)
		{
			// The click handler finds the button by name and maps its list position to a press, so
			// the order of OptionButtons decides what each one does.
			UIEventListener.Get(go).onClick += this.OnButtonClick;
		}
	}

	private void OnButtonClick(GameObject go)
	{
		
		int count = 0;
		foreach (GameObject tmp in this.OptionButtons)
		{
			if(go.name == tmp.name){
				
				if(count == 0){
					// Raised through the OUYA button event, so every subscribed listener sees the
					// press, this panel's HandleButtonEvents included.
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_U, InputAction.KeyDown);
				}
				
				if(count == 1){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_Y, InputAction.KeyDown);
				}
				
				if(count == 2){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_O, InputAction.KeyDown);
				}
			}
			
			count++;
		}
	}
	
	void OnEnable(){
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener(HandleButtonEvents);
		
		// Connected devices with the override set show LegendOther, devices without it show
		// LegendJoystick, and no devices shows LegendOther.
		if(MenuSystemHandler.Singleton.GetDevices().Count > 0 && MenuSystemHandler.OverrideJoystick){
			LegendOther.gameObject.SetActive(true);
			LegendJoystick.gameObject.SetActive(false);
		}else if(MenuSystemHandler.Singleton.GetDevices().Count > 0){
			LegendOther.gameObject.SetActive(false);
			LegendJoystick.gameObject.SetActive(true);
		}else{
			LegendOther.gameObject.SetActive(true);
			LegendJoystick.gameObject.SetActive(false);
		}
		
		if(null != GameLogic.Singleton){
			m_gameLogic = GameLogic.Singleton;
		
			m_score = m_gameLogic.GetScore ();
			m_bestScore = m_gameLogic.Scores;
			m_deaths = m_gameLogic.GetDeathCount ();
		
			m_ltDeaths = m_gameLogic.GetLifetimeDeaths ();
		
			m_Time = m_gameLogic.GetElapsed ();
			
			//Lifetime Deaths
			LifeTimeDeathsAmount.text = m_ltDeaths.ToString ();
		
			//Best score 
			this.BestScoreAmount.text = m_bestScore.ToString ();
		
			//Elapsed Time
			System.TimeSpan t = System.TimeSpan.FromSeconds(m_Time);
			// Only the hours component is printed, so 3725 seconds shows 01:02:05, while a full
			// day or more wraps around.
			this.TimeAmount.text = string.Format ("{0:hh\\:mm\\:ss}", t);
		
			// Scene index minus one gives the level number used for the star tables; scene 4 is
			// level 3.
			int level = Application.loadedLevel - 1;
			
			//Stars awarded
			if (level >= 1 && level <= 6 || level == 8 || level == 12 || level == 17 || level == 19 || level == 21 || level == 34) {

				if (m_score >= 8900) {
					SetStars (4);
				}else if (m_score >= 7900) {
					SetStars (3);
				}else if (m_score >= 6900) {
					SetStars (2);
				}else {
					SetStars (1);
				}

			} else if (level >= 7 && level <= 11 || level >= 13 && level <= 16 || level >= 22 && level <= 29 || level >= 31 && level <= 33 || level >= 36 && level <= 39) {

				if (m_score >= 8750) {
					SetStars (4);
				}else if (m_score >= 7750) {
					SetStars (3);
				}else if (m_score >= 6750) {
					SetStars (2);
				}else {
					SetStars (1);
				}

			} else if (level == 18 || level == 20 || level == 30 || level == 35) {
				
				if (m_score >= 8500) {
					SetStars (4);
				}else if (m_score >= 7500) {
					SetStars (3);
				}else if (m_score >= 6500) {
					SetStars (2);
				}else {
					SetStars (1);
				}

			} else {
				
				if (m_score >= 6500) {
					SetStars (4);
				}else if (m_score >= 6000) {
					SetStars (3);
				}else if (m_score >= 5500) {
					SetStars (2);
				}else {
					SetStars (1);
				}

			}
			
			//Deaths
			this.DeathsAmount.text = m_deaths.ToString ();
			//Collectible
			if (m_gameLogic.CollectableFound) {
				this.Collectible.text = "Found";
			} else {
				this.Collectible.text = "Not Found";
			}
			
			// Keyed by scene index, not level: finishing level 3 in scene 4 writes Level_4_locked
			// = 1, which LevelSelectPanel reads as level 4 unlocked.
			string levelKey = string.Format("Level_{0}_locked",Application.loadedLevel);
			PlayerPrefs.SetInt(levelKey,1);
			
			// Progress only moves forward, and only once the key exists: a CurrentLevel of 4 in
			// scene 4 becomes 5, while a CurrentLevel of 6 is left alone.
			if(PlayerPrefs.HasKey("CurrentLevel") && PlayerPrefs.GetInt("CurrentLevel") <= Application.loadedLevel){					
				PlayerPrefs.SetInt("CurrentLevel",Application.loadedLevel + 1 );
			}
			
		}
	}

	private void HandleButtonEvents (OuyaPlayer player, KeyEnum button, InputAction buttonState) {

		if(player != OuyaPlayer.player1 || MenuSystemHandler.Singleton.State != MenuSystemEvent.MenuStates.COMPLETE){
			return;
		}
			
		if (button == KeyEnum.BUTTON_O && buttonState == InputAction.KeyDown) {		
				MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.NONE);
				// The menu is cleared before the next scene loads; U reloads the current scene
				// without changing the menu state.
				LoadEvent.loadEvent(Application.loadedLevel + 1,LoadEvent.LoadStates.START);
		}

		if (button == KeyEnum.BUTTON_U && buttonState == InputAction.KeyDown) {
			LoadEvent.loadEvent(Application.loadedLevel,LoadEvent.LoadStates.START);
		}

		if (button == KeyEnum.BUTTON_Y && buttonState == InputAction.KeyDown) {
				MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.LEVELSELECT);
		}

	}
	
	void OnDisable () {
		OuyaInputManager.OuyaButtonEvent.removeButtonEventListener(HandleButtonEvents);
		OuyaInputManager.initKeyStates ();
	}

	/// <summary>
	/// Every star is hidden first; then slot i shows its lit star when i is below rating and its
	/// unlit star otherwise, so rating 3 with four slots gives three lit and one unlit. StarsOn and
	/// StarsOff are indexed together and need the same length.
	/// </summary>
	private void SetStars(int rating){
			
			int index = 0;
			foreach (GameObject go in this.StarsOff) {
				StarsOn [index].SetActive(false);
				go.SetActive(false);
				index ++;
			}

			index = 0;
			foreach (GameObject go in this.StarsOn) {
				if (index+1 <= rating) {
					go.SetActive (true);
				} else {
					StarsOff [index].SetActive (true);
				}
                    index++;
		}
	}
}
