/*
 * Drives the menus, the loading screen and the full-game receipt check from one persistent object,
 * reached through Singleton. Awake registers the menu, load and receipt listeners before raising
 * MAIN, so HandleMenuEvents receives that first event, which JOYSTICK may then replace. A
 * LoadEvent START shows a random load screen and starts an async level load; Update polls it and
 * closes it with LoadEvent COMPLETE. On OUYA hardware, FixedUpdate requests receipts once with a
 * five-second deadline. On every device, it turns the left stick into single d-pad presses while
 * the menu state is anything other than NONE or COMPLETE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuSystemHandler : MonoBehaviour, OuyaSDK.IGetReceiptsListener {

	#region public constants

	public const string DEVICE_ANDROID = "Android";
	public const string DEVICE_OUYA = "Ouya";
	public const string DEVICE_IOS = "iOS";
	public const string DEVICE_DESKTOP = "Desktop";
	#endregion
	
	#region public static members
	
	/// <summary>
	/// Shared by all instances. FixedUpdate and the receipt callbacks move it between states, and
	/// the receipt request is only sent while it is NONE.
	/// </summary>
	public static PurchaseStates PurchaseState = PurchaseStates.NONE;
	/// <summary>
	/// Set once the receipt list has been requested, so the check runs at most once while the game
	/// runs, even if this object is created again.
	/// </summary>
	public static bool CheckedReceipts = false; 
	#endregion
	
	#region public members
	
	//disable the store sections if this flag is set to false
	public bool StoreEnabled = false;
	
	#region panels
	
	//panels
	public UIPanel MainMenuPanel;
	public UIPanel MainMenuPausePanel;
	public UIPanel LevelSelectPanel;
	public UIPanel AwardsPanel;
	public UIPanel OptionsMenuPanel;
	public UIPanel StorePanel;
	public UIPanel StoreDisabledPanel;
	public UIPanel LevelCompletePanel;
	public UIPanel JoystickDetectedPanel;
	public UIPanel EndGamePanel;
	
	//load screen panel
	public UIPanel LoadPanel;
	public UITexture LoadTexture;
	public List<Texture> LoadScreenTextures;
	
	//state machine
	public MenuSystemEvent.MenuStates State;
	
	#endregion

	//public text fields
	public UILabel ErrorMessageLabel;

	#endregion
	
	#region private members

	/// <summary>
	/// Deadline for the pending receipt request; DateTime.MinValue means no request is waiting.
	/// </summary>
	private DateTime m_timerGetReceipts = DateTime.MinValue;

	private enum LSMoveDirections { LEFT, RIGHT, UP, DOWN, NONE }

	//local var
	private static MenuSystemHandler m_instance;
	
	/// <summary>
	/// Pending async level load; it is non-null from a LoadEvent START until Update sees it finish.
	/// </summary>
	private AsyncOperation m_loadOP;
	private static bool m_overridejoystick = false;
	//save the joystick state
	
	private Vector2 m_pointLS = Vector2.zero;
	private LSMoveDirections m_lsMove = LSMoveDirections.NONE;
	/// <summary>
	/// True after the stick has sent one d-pad press, until the stick comes back inside the dead
	/// zone.
	/// </summary>
	private bool mlsBoolDown = false;

	#endregion

	#region getter and setter methods
	
	public static MenuSystemHandler Singleton {
		get { return m_instance; }
	}
	
	public static bool OverrideJoystick{
		get { return m_overridejoystick; }
		set { m_overridejoystick = value; }
	}
	
	#endregion
	

	
	/// <summary>
	/// Joysticks known at start. On OUYA and Android this is OuyaGameObject.devices; elsewhere it
	/// is a list built in Awake.
	/// </summary>
	List<OuyaGameObject.Device> m_devices = new List<OuyaGameObject.Device>();

	#region init functions

	void Awake () {
		//public references
		m_instance = this;
		
		//init the MVC listeners
		DontDestroyOnLoad (gameObject);
		
		OuyaSDK.registerGetReceiptsListener(this);
		// The menu listener is added before the MAIN event below is raised; in the other order,
		// the first menu state would not reach HandleMenuEvents.
		MenuSystemEvent.addEventListener(HandleMenuEvents);
		LoadEvent.addEventListener(HandleLoadEvent);
		
		//show the title screen for now
		MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
		
		string device = GetDeviceType ();
		
		// The device type is stored only on the first launch. Later launches keep that first value
		// even if GetDeviceType now returns something else.
		if (!PlayerPrefs.HasKey ("device_type")) {
			PlayerPrefs.SetString ("device_type", device);
			PlayerPrefs.Save();
		}

        if (device == DEVICE_OUYA || device == DEVICE_ANDROID)
        {
		    m_devices = OuyaGameObject.devices;
		}
		else
		{
		    int id = 0;
		    // Example: two joystick names give devices with id 0 and 1, players cast from 1 and 2,
		    // and playerNum 1 and 2.
		    foreach (String joystickName in Input.GetJoystickNames ())
            {
                OuyaGameObject.Device joystick = new OuyaGameObject.Device();
                joystick.id = id;
                joystick.name = joystickName;
                joystick.player = (OuyaSDK.OuyaPlayer) (id + 1);
                joystick.playerNum = id + 1;
                m_devices.Add(joystick);
                id++;
            }
		}
		
		// Show the joystick screen instead of the main menu
		if (m_devices.Count > 0 && device != DEVICE_OUYA &&! PlayerPrefs.HasKey ("RememberJoystickSettings")) {
			// Raised when joysticks were found on a non-OUYA device and no remembered setting
			// exists. It replaces the MAIN panel shown above.
			MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.JOYSTICK);
		}
		
		// OverrideJoystick is restored only when both keys exist: a stored 1 gives true and any
		// other value gives false. Without both keys the static keeps its current value.
		if (PlayerPrefs.HasKey ("RememberJoystickSettings") && PlayerPrefs.HasKey ("OverrideJoystick")) {
			if (PlayerPrefs.GetInt ("OverrideJoystick") == 1) {
				OverrideJoystick = true;
			} else {
				OverrideJoystick = false;
			}
		}
	}

	/// <summary>
	/// Returns the field itself, so callers share the live list rather than a copy.
	/// </summary>
	public List<OuyaGameObject.Device> GetDevices()
    {
        return m_devices;
    }

    #endregion
	
	// Update is called once per frame
	void Update () {
		// Escape returns to MAIN when no GameLogic exists and pauses when one does.
		if (Input.GetKeyDown(KeyCode.Escape)){
			
			if (null == GameLogic.Singleton) {
				MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.MAIN);
			} else {
				
				MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.PAUSE);
			}
		}
		
		//Main level kicking off a load
		if (m_loadOP != null && m_loadOP.isDone) {
			// Level 0 is passed whichever level was loaded. Clearing m_loadOP makes COMPLETE fire
			// once and lets the receipt check in FixedUpdate run again.
			LoadEvent.loadEvent(0, LoadEvent.LoadStates.COMPLETE);
			m_loadOP = null;
		}
	}
	
	void HandleLoadEvent(int Level, LoadEvent.LoadStates State) {
		
		if (State == LoadEvent.LoadStates.START) {			

			// NONE hides every menu panel before the load panel is shown.
			MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.NONE);
			// Random.Range with integers excludes the upper bound, so with 3 textures the index is
			// 0, 1 or 2. The list must not be empty.
			LoadTexture.mainTexture = LoadScreenTextures[UnityEngine.Random.Range(0,LoadScreenTextures.Count)];
			LoadPanel.gameObject.SetActive(true);
			
			//first GC.Collection hint, happens right before a level load
			System.GC.Collect();
				
			Debug.Log(string.Format("Loading Level:{0}",Level));
			m_loadOP = Application.LoadLevelAsync(Level);

		}
		
		if (State == LoadEvent.LoadStates.COMPLETE) {
			LoadPanel.gameObject.SetActive(false);
		}
	}
	
	void HandleMenuEvents(MenuSystemEvent.MenuStates MainMenuState) {
		
		// Stored first so FixedUpdate can gate stick input on the current state.
		State = MainMenuState;
		
		var device = GetDeviceType ();
		// On non-OUYA devices the menu root is scaled to 1.3 on every event. This also undoes the
		// 1.0 scale set for AWARDS when another menu opens.
		if (device != DEVICE_OUYA) {
			MainMenuPanel.gameObject.transform.parent.transform.localScale = new Vector3 (1.3f, 1.3f, 1);
		}
		
		switch (MainMenuState) {
		case MenuSystemEvent.MenuStates.NONE:
			HideAllMenus();
			break;
		case MenuSystemEvent.MenuStates.MAIN:
			HideAllMenus();
			NGUITools.SetActive(MainMenuPanel.gameObject,true);
			break;
		case MenuSystemEvent.MenuStates.LEVELSELECT:
			HideAllMenus();			
			NGUITools.SetActive(LevelSelectPanel.gameObject,true);
			break;
		case MenuSystemEvent.MenuStates.AWARDS:
			HideAllMenus();
			
			if (device != DEVICE_OUYA) {
				MainMenuPanel.gameObject.transform.parent.transform.localScale = new Vector3 (1f, 1f, 1);
			}
			
			AwardsPanel.gameObject.SetActive(true);
			NGUITools.SetActive(AwardsPanel.gameObject,true);
			break;
		case MenuSystemEvent.MenuStates.OPTIONS:
			HideAllMenus();
			OptionsMenuPanel.gameObject.SetActive(true);
			NGUITools.SetActive(OptionsMenuPanel.gameObject,true);
			break;
		case MenuSystemEvent.MenuStates.STORE:
			HideAllMenus();
			if (StoreEnabled){
				StorePanel.gameObject.SetActive(true);
				NGUITools.SetActive(StorePanel.gameObject,true);
			} else {
				StoreDisabledPanel.gameObject.SetActive(true);
				NGUITools.SetActive(StoreDisabledPanel.gameObject,true);
			}
			break;
		case MenuSystemEvent.MenuStates.COMPLETE:
			HideAllMenus();
			LevelCompletePanel.gameObject.SetActive(true);
			NGUITools.SetActive(LevelCompletePanel.gameObject,true);
			break;	
		case MenuSystemEvent.MenuStates.JOYSTICK:
			HideAllMenus();
			JoystickDetectedPanel.gameObject.SetActive(true);
			NGUITools.SetActive(JoystickDetectedPanel.gameObject,true);
			break;
		case MenuSystemEvent.MenuStates.PAUSE:
			HideAllMenus();
			MainMenuPausePanel.gameObject.SetActive(true);
			NGUITools.SetActive(MainMenuPausePanel.gameObject,true);
			// Stops time-scaled game time while the pause panel is shown.
			Time.timeScale = 0;
			break;
			
		case MenuSystemEvent.MenuStates.ENDGAME:
			HideAllMenus();
			EndGamePanel.gameObject.SetActive(true);
			NGUITools.SetActive(EndGamePanel.gameObject,true);
			break;
		// A state without a case only updates State and the scale.
		default:
			break;
		}
	}
	
	/// <summary>
	/// The load panel is not in this list, so menu changes leave the loading screen as it is. Every
	/// panel listed here must be assigned.
	/// </summary>
	private void HideAllMenus(){
		MainMenuPanel.gameObject.SetActive(false);
		MainMenuPausePanel.gameObject.SetActive(false);
		LevelSelectPanel.gameObject.SetActive(false);
		AwardsPanel.gameObject.SetActive(false);
		OptionsMenuPanel.gameObject.SetActive(false);
		StorePanel.gameObject.SetActive(false);
		JoystickDetectedPanel.gameObject.SetActive(false);
		LevelCompletePanel.gameObject.SetActive(false);
		StoreDisabledPanel.gameObject.SetActive(false);
		EndGamePanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Removes the listeners added in Awake so the static events don't call into a destroyed
	/// handler.
	/// </summary>
	void OnDestroy() {
		OuyaSDK.unregisterGetReceiptsListener(this);
		MenuSystemEvent.removeEventListener(HandleMenuEvents);
		LoadEvent.removeEventListener(HandleLoadEvent);
	}
	
	void FixedUpdate() {
		
        if (OuyaSDK.IsOUYA()) {
            // A request still waiting past its deadline becomes IDLE_RECEIPT_TIMEOUT and shows the
            // error label. For example, a request sent at time T times out on the first fixed step
            // after T plus five seconds.
            if (m_timerGetReceipts != DateTime.MinValue &&
                DateTime.Now > m_timerGetReceipts &&
                PurchaseState == PurchaseStates.WAIT_GET_RECEIPTS) {

                m_timerGetReceipts = DateTime.MinValue;
                PurchaseState = PurchaseStates.IDLE_RECEIPT_TIMEOUT;
   		        Debug.Log(string.Format("FixedUpdate: PurchaseState={0}", PurchaseState));
                ErrorMessageLabel.gameObject.SetActive(true);
            }

 		    // Check for unlocking the full game at every initial game start
		    if (!CheckedReceipts && m_loadOP == null && PurchaseState == PurchaseStates.NONE) {
			    if (!PlayerPrefs.HasKey ("FULL_GAME_UNLOCKED") || PlayerPrefs.GetInt ("FULL_GAME_UNLOCKED") != 1) {
				    if (OuyaSDK.isIAPInitComplete()) {
						PurchaseState = PurchaseStates.WAIT_GET_RECEIPTS;
						Debug.Log(string.Format("FixedUpdate: PurchaseState={0}", PurchaseState));
                        m_timerGetReceipts = DateTime.Now + TimeSpan.FromSeconds(5);
					    OuyaSDK.requestReceiptList();
					    CheckedReceipts = true;
    				}
    			}
    		}
        }
		
		// Left-stick menu navigation is off in NONE and COMPLETE.
		if(State != MenuSystemEvent.MenuStates.NONE && State != MenuSystemEvent.MenuStates.COMPLETE){
			
			m_pointLS = new Vector2 (
				OuyaInputManager.GetAxis("LX", OuyaSDK.OuyaPlayer.player1),
				OuyaInputManager.GetAxis("LY", OuyaSDK.OuyaPlayer.player1)
			);
			
			m_lsMove = moveDirection (m_pointLS);
			// Edge-triggered: each push sends one KeyDown. Holding the stick, or swinging it to
			// another direction without centring it, sends nothing more.
			if (m_lsMove != LSMoveDirections.NONE) {
				if(m_lsMove == LSMoveDirections.UP && !mlsBoolDown){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1,OuyaSDK.KeyEnum.BUTTON_DPAD_UP,OuyaSDK.InputAction.KeyDown);
					mlsBoolDown = true;
				} else if (m_lsMove == LSMoveDirections.DOWN && !mlsBoolDown){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1,OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN,OuyaSDK.InputAction.KeyDown);
					mlsBoolDown = true;
				} else if (m_lsMove == LSMoveDirections.LEFT && !mlsBoolDown){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1,OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT,OuyaSDK.InputAction.KeyDown);
					mlsBoolDown = true;
				} else if (m_lsMove == LSMoveDirections.RIGHT && !mlsBoolDown){
					OuyaInputManager.OuyaButtonEvent.buttonPressEvent(OuyaSDK.OuyaPlayer.player1,OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT,OuyaSDK.InputAction.KeyDown);
					mlsBoolDown = true;
				}
				
			}
			
			if (m_lsMove == LSMoveDirections.NONE){
				mlsBoolDown = false;
			}
		}	
	}
	
	/// <summary>
	/// x sets LEFT or RIGHT, then y overrides it, so (0.5, 0.4) gives UP. Values of exactly 0.25 or
	/// -0.25 count as centred.
	/// </summary>
	private LSMoveDirections moveDirection(Vector2 point) {
		var p = LSMoveDirections.NONE;
		
		if (point.x > 0.25) {
			p = LSMoveDirections.RIGHT;
		} else if (point.x < -0.25) {
			p = LSMoveDirections.LEFT;
		}
		
		if (point.y > 0.25) {
			p = LSMoveDirections.UP;
		} else if (point.y < -0.25) {
			p = LSMoveDirections.DOWN;
		}
		
		return p;
	}
	
	/// <summary>
	/// OUYA is tested first, so an OUYA console is never reported as Android even if its OS string
	/// contains ANDROID. Anything unmatched returns the DeviceType name, so a desktop gives
	/// "Desktop", which equals DEVICE_DESKTOP.
	/// </summary>
	public string GetDeviceType() {
		string device = string.Empty;
		
		if (SystemInfo.deviceType == DeviceType.Handheld && SystemInfo.deviceModel.ToUpper().Contains ("OUYA OUYA CONSOLE")) {
			device = DEVICE_OUYA;		
		} else if (SystemInfo.deviceType == DeviceType.Handheld && SystemInfo.operatingSystem.ToUpper().Contains("ANDROID")) {
			device = DEVICE_ANDROID;
		} else if (SystemInfo.deviceType == DeviceType.Handheld && (SystemInfo.operatingSystem.ToUpper().Contains("IPAD") || SystemInfo.operatingSystem.ToUpper().Contains("IPHONE") || SystemInfo.operatingSystem.ToUpper().Contains("IOS"))) {
			device = DEVICE_IOS;
		} else {
			device = SystemInfo.deviceType.ToString();
		}
		
		return device;
	}


    /// <summary>
    /// Unlocks on the first receipt with the identifier below, stores FULL_GAME_UNLOCKED as 1 and
    /// clears the deadline. With no match, the state becomes IDLE_RECEIPT_NOT_FOUND.
    /// </summary>
    public void OuyaGetReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts)
    {
        ErrorMessageLabel.gameObject.SetActive(false);

        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().ToString());

        foreach(OuyaSDK.Receipt receipt in receipts)
        {
            if (receipt.getIdentifier().Equals("Gravi_Unlock_Demo"))
            {
                PurchaseState = MenuSystemHandler.PurchaseStates.FULL_GAME_UNLOCKED;
                Debug.Log(string.Format("OuyaGetReceiptsOnSuccess: PurchaseState={0}", PurchaseState));
                PlayerPrefs.SetInt("FULL_GAME_UNLOCKED", 1);
                m_timerGetReceipts = DateTime.MinValue;
                return;
            }
        }
        // The deadline stays set here, but the timeout check needs WAIT_GET_RECEIPTS, so it no
        // longer fires.
        PurchaseState = MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_NOT_FOUND;
        Debug.Log(string.Format("PurchaseState={0}", PurchaseState));
    }

    /// <summary>
    /// Failure ends the wait and shows the error label; the cancel callback below ends it the same
    /// way but hides the label.
    /// </summary>
    public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
    {
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().ToString());
        PurchaseState = PurchaseStates.IDLE_RECEIPT_NOT_FOUND;
        Debug.Log(string.Format("OuyaGetReceiptsOnFailure: PurchaseState={0}", PurchaseState));
        m_timerGetReceipts = DateTime.MinValue;
        ErrorMessageLabel.gameObject.SetActive(true);
    }

    public void OuyaGetReceiptsOnCancel()
    {
        ErrorMessageLabel.gameObject.SetActive(false);
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod().ToString());
        PurchaseState = PurchaseStates.IDLE_RECEIPT_NOT_FOUND;
        Debug.Log(string.Format("OuyaGetReceiptsOnCancel: PurchaseState={0}", PurchaseState));
        m_timerGetReceipts = DateTime.MinValue;
    }

	/// <summary>
	/// FixedUpdate moves NONE to WAIT_GET_RECEIPTS and then, on timeout, to IDLE_RECEIPT_TIMEOUT.
	/// The receipt callbacks end the wait with FULL_GAME_UNLOCKED or IDLE_RECEIPT_NOT_FOUND.
	/// </summary>
	public enum PurchaseStates
    {
        NONE,                   // no processing has taken place
        IDLE_RECEIPT_NOT_FOUND, // idle, processing has taken place and it was not successful
        IDLE_RECEIPT_TIMEOUT,   // idle, processing has taken place and it was not successful
        WAIT_REQUEST_PURCHASE,
        WAIT_GET_RECEIPTS,
        IDLE_PURCHASE_TIMEOUT,  // idle, processing has taken place and it was not successful
        FULL_GAME_UNLOCKED,     // the purchase was successful, set player prefs unlocked
    }
}
