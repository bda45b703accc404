/*
 * Sets up the in-game HUD when it starts. It points the named joystick and button children at
 * GameLogic.Singleton and listens for level events to show the current level number. When
 * SafeAreaChecks is on, it also moves HUD elements into a layout for a 1080- or 720-pixel-high
 * screen. The static ApplySafeArea methods set the UIRoot's manual height and move each child
 * whose name matches a known element to a fixed local position. The level listener is removed in
 * OnDestroy because LevelEvent holds it in a static event.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHUD : MonoBehaviour {

	#region public Members
	
	public UILabel LevelLabel;
	public bool SafeAreaChecks;
	
	#endregion
	
	// Use this for initialization
	void Start () {
		LevelEvent.addEventListener(HandleLevelEvent);
		// Each control name is wired on its own, and a name with no match is skipped.
		ManualMapping("AimThumbStick");
		ManualMapping("MoveThumbStick");
		ManualMapping("Retract");
		ManualMapping("ShotToggle");
		
		
		// LevelLabel's parent is taken as the HUD container whose children get moved.
		if (LevelLabel && LevelLabel.transform.parent && SafeAreaChecks) {
			// Only a height of exactly 1080 picks the 1080 layout; any other height, such as 720
			// or 1440, gets the 720 layout.
			if (Screen.height == 1080){
				ApplySafeArea1080p(LevelLabel.transform.parent);
			} else {
				ApplySafeArea720p(LevelLabel.transform.parent);
			}
		}

	}
	
	private static Dictionary<string,int> cx = new Dictionary<string,int>(){
		{"Collectibles",541},
		{"DeathCount",541},
		{"MartyText",-508},
		{"LevelName",541},
		{"LevelScore",-491},
		{"LevelTime",-491},
		{"GraviMenuButton",623}
	};
	
	private static Dictionary<string,int> cy = new Dictionary<string,int>(){
		{"Collectibles",311},
		{"DeathCount",344},
		{"MartyText",12},
		{"LevelName",373},
		{"LevelScore",369},
		{"LevelTime",344},
		{"GraviMenuButton",351}
	};
	
	
	public static void ApplySafeArea1080p(Transform gameHud){
		Debug.Log(string.Format("Detecting resolution: {0}x{1}", Screen.width,Screen.height));
		
		if (gameHud) {
			// UIRoot is looked for three levels above gameHud. If any level is missing or lacks a
			// UIRoot, only the child positions change.
			if (gameHud.parent && gameHud.parent.parent && gameHud.parent.parent.parent && gameHud.parent.parent.parent.GetComponent<UIRoot>()){
				gameHud.parent.parent.parent.GetComponent<UIRoot>().manualHeight = 1080;
				Debug.Log("GameHud: 1080p mode");
			}
			
			for (int i=0; i<gameHud.childCount; i++){

				Transform child = gameHud.GetChild(i);
				
				// Children are matched by exact name, and all other children keep their position.
				switch (child.name) {
					case "Collectibles":
						child.localPosition = new Vector3(-641.9503f,418.5585f,0.0001397133f);
						break;
					
					case "DeathCount":
						child.localPosition = new Vector3(-641.9503f,452.6029f,0.0001397133f);
						break;
					
					case "GraviMenuButton":
						child.localPosition = new Vector3(-724.1171f,462.6984f,0f);
						break;
					
					case "LevelName":
						child.localPosition = new Vector3(-641.9503f,484.8352f,0f);
						break;
						
					case "LevelScore":
						child.localPosition = new Vector3(445.8939f,488.4459f,0.0001397133f);
						break;
						
					case "LevelTime":
						child.localPosition = new Vector3(445.8939f,452.1403f,0.0001397133f);
						break;
					
					case "MartyText":
						child.localPosition = new Vector3(-691.9904f,16.73986f,0f);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Same steps as ApplySafeArea1080p, with a height of 720 and its own positions.
	/// </summary>
	public static void ApplySafeArea720p(Transform gameHud){
		Debug.Log(string.Format("Detecting resolution: {0}x{1}", Screen.width,Screen.height));
		
		if (gameHud) {
			if (gameHud.parent && gameHud.parent.parent && gameHud.parent.parent.parent && gameHud.parent.parent.parent.GetComponent<UIRoot>()){
				gameHud.parent.parent.parent.GetComponent<UIRoot>().manualHeight = 720;
				Debug.Log("GameHud: 720p mode");
			}
			
			for (int i=0; i<gameHud.childCount; i++){

				Transform child = gameHud.GetChild(i);
				
				switch (child.name) {
					case "Collectibles":
						child.localPosition = new Vector3(-403.3136f,206.0119f,0.0001392365f);
						break;
					
					case "DeathCount":
						child.localPosition = new Vector3(-403.3136f,240.0564f,0.0001392365f);
						break;
					
					case "GraviMenuButton":
						child.localPosition = new Vector3(-485.4803f,250.1517f,0f);
						break;
					
					case "LevelName":
						child.localPosition = new Vector3(-403.3136f,272.2888f,0f);
						break;
						
					case "LevelScore":
						child.localPosition = new Vector3(193.7137f,292.7346f,0.0001392365f);
						break;
						
					case "LevelTime":
						child.localPosition = new Vector3(193.7137f,256.429f,0.0001392365f);
						break;
					
					case "MartyText":
						child.localPosition = new Vector3(-439.9805f,16.73986f,0f);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Looks up a transform by name under this HUD. A joystick gets GameLogic.Singleton as its
	/// receiver; otherwise a button message gets that object's GameObject as its target.
	/// </summary>
	void ManualMapping(string search){
		Transform t = TransformUtil.GetNameInChildren (transform, search);
		if (t) {
			// If both components are present, only the joystick is wired. GameLogic.Singleton must
			// exist when Start runs for the button branch to work.
			if (t.GetComponent<UIJoystick>()){
				t.GetComponent<UIJoystick>().GameLogicReciever = GameLogic.Singleton;
			} else if (t.GetComponent<UIButtonMessage>()){
				t.GetComponent<UIButtonMessage>().target = GameLogic.Singleton.gameObject;
			}
		}
	}
	
	void HandleLevelEvent(string LevelName, int LevelNumber, LevelEvent.LevelState State) {
		// Only START updates the label; for example, level number 3 shows "Level: 3", and
		// LevelName is not used.
		if (State == LevelEvent.LevelState.START){
			if (LevelLabel){
				LevelLabel.text = string.Format("Level: {0}",LevelNumber);
			}
		}
	}
	
	void OpenMenu(){
		// Raises PAUSE, which MenuSystemHandler handles by showing the pause panel and setting
		// Time.timeScale to 0.
		MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.PAUSE);
	}
	
	void OnDestroy(){
		LevelEvent.removeEventListener(HandleLevelEvent);
	}
}
