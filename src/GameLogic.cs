/*
 * Runs one loaded level in which the player's matter is split off from a main blob and pulled back
 * in. Awake and Start choose an input scheme, set physics and camera zoom, place the player at the
 * spawn point and raise a level START event. Controller events, mouse and keyboard polling in
 * Update, and touch callbacks all go through HandleButtonEvents, which acts only while m_gameState
 * is Play. Other components queue matter, game objects, rigidbodies and colliders for removal, and
 * FixedUpdate destroys them on each physics step. Level events drive the timer and the death and
 * shot counters behind the score, and a dead or winning player in PopupMenu state leads to a
 * checkpoint restore or to awards and the next menu.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Implements the three OUYA listener interfaces so Awake can register this object for pause,
/// resume and menu-button callbacks, and OnDestroy unregisters them.
/// </summary>
public class GameLogic : MonoBehaviour, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener {

	/// <summary>
	/// HandleButtonEvents acts only in Play. PopupMenu is set when the pause menu opens and after
	/// the death delay. NextLevel makes FixedGameStates load m_gameNextLevel. Reload and Loading
	/// get no handling here.
	/// </summary>
	public enum GameStates {
		Play = 0,
		Pause,
		Reload,
		PopupMenu,
		NextLevel,
		Loading,
	}

	/// <summary>
	/// Applied once in Awake as a downward Physics.gravity vector, so changing it later has no
	/// effect on the running scene.
	/// </summary>
	public float Gravity = 250f;
	/// <summary>
	/// On a win these flags send the player to the store menu instead of the completion menu, and
	/// skip the COMPLETE level event.
	/// </summary>
	public bool IsBeta;
	public bool IsDemo;
	public GameObject BetaComplete;
	/// <summary>
	/// PlayerPrefs key prefixes. Times and Scores append "_" and the loaded level name, so each
	/// level keeps its own best values.
	/// </summary>
	const string KEY_ZOOM = "GraviZoom";
	const string KEY_TIMES = "GraviTimes";
	const string KEY_SCORES = "GraviScores";

	[SerializeField]
	public List<DeathAnimation> DeathAnimations;

	// Camera management
	Vector3 m_cameraMaxIn = new Vector3(0f,8.1f, -35.06f);
	/// <summary>
	/// UpdateZoom lerps between these two local positions by Zoom: 0 gives m_cameraMaxIn and 1
	/// gives m_cameraMaxOut. The camera's x is kept.
	/// </summary>
	Vector3 m_cameraMaxOut = new Vector3(0f, 27.4f,  -77.52f);

	public bool EnableMouseUI = true;


	// Game resources
	public Transform player;
	/// <summary>
	/// Must be assigned in the inspector, because Start, FixedUpdate and the input paths use it
	/// directly.
	/// </summary>
	public PlayerEntity playerEntity;
	public Transform SpawnPoint;

	// Matter handling
	private List<PlayerMatter> m_destroyMatter = new List<PlayerMatter>();
	/// <summary>
	/// Deferred-destruction queues: callers add to them instead of destroying during physics
	/// callbacks, and FixedUpdate drains every queue with DestroyImmediate.
	/// </summary>
	private List<GameObject> m_destroyGameObject = new List<GameObject>();
	private List<Rigidbody> m_destroyRigidBody = new List<Rigidbody>();
	private List<Collider> m_destroyCollider = new List<Collider>();

	// Fire rate 
	private System.DateTime m_timerFireRate = DateTime.MinValue;

	// Damage stuff
	private List<InteractiveItem> m_interactives = new List<InteractiveItem>();
	/// <summary>
	/// Wall-clock start time. Because it uses DateTime.Now, pausing with Time.timeScale = 0 does
	/// not stop it.
	/// </summary>
	private System.DateTime m_timerElapsed = DateTime.Now;

	// Boss states
	Vector3 m_bossStartPos = Vector3.zero;

	// Aiming 
	Vector3 m_aimPoint;

	// Game State
	private GameStates m_gameState = GameStates.Play;

	// Mute stuffs
	private bool m_mute = false;
	/// <summary>
	/// Chooses the shot that OnAimTouchUp sends: false sends BUTTON_RT (split off all surplus
	/// matter), true sends BUTTON_LT (small rate-limited shot).
	/// </summary>
	private bool m_shotToggle = false;

	// HUD
	private int m_gameNextLevel = 0;
	/// <summary>
	/// Chosen in Start. Update checks joystick first, then touch, then mouse, so only one scheme
	/// drives input each frame.
	/// </summary>
	public bool EnableJoyStick = false;
	public bool EnableTouchUI = false;
	public UIPanel TouchUI;
	public UIJoystick[] touchJoysticks;
	public UILabel CoinScore;
	public UILabel DeathCount;
	/// <summary>
	/// Looked up by object name in Start. If a label is missing, the label update methods log an
	/// error on every physics step while the timer runs.
	/// </summary>
	private UILabel m_Leveltime = null;
	private UILabel m_LevelScore = null;

	// Debug
	public bool DebugOn = false;

	// Ouya
	private Vector3 movePoint;

	//Elapsed
	private bool m_elapsedUpdate = false;

	//Score
	private int m_scoreBonus = 0;
	/// <summary>
	/// In-memory count of DEATH level events since START. It is separate from the PlayerPrefs count
	/// kept by IncrementDeaths.
	/// </summary>
	private int m_deathCount = 0;
	private int m_shotCount = 0;

	// Collectable
	[HideInInspector]
	public bool CollectableFound;
	/// <summary>
	/// Reactivated on checkpoint respawn and in RestoreLastCheckpoint unless CollectableFound is
	/// set.
	/// </summary>
	[HideInInspector]
	public GameObject Collectable;

	// Achievements influencing state
	[HideInInspector]
	public bool Award18 = false;
	/// <summary>
	/// Reset in Start and read on a win to decide which awards to raise.
	/// </summary>
	[HideInInspector]
	public bool Award23 = false;
	[HideInInspector]
	public int MitosisShotCount = 0;
	[HideInInspector]
	public int SmallMitosisShotCount = 0;
	[HideInInspector]
	public int RetractShotCount = 0;
	[HideInInspector]
	public GameObject SmallShotParent;

	// Singleton instance mgmt
	static GameLogic m_instance = null;
	/// <summary>
	/// Assigned in Awake, so it is null before any instance wakes and points at the most recent one
	/// afterwards.
	/// </summary>
	public static GameLogic Singleton {
		get {
			return m_instance;
		}
	}

	public GameStates GameState {
		get {
			return m_gameState;
		}

		set {
			m_gameState = value;
		}
	}

	// NGUI callbacks
	public void SetShotToggle() {
		m_shotToggle = !m_shotToggle;

		Debug.Log(string.Format("ShotToggle:{0}", m_shotToggle));
	}

	public void OnRetractClick()
	{
		HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_A, OuyaSDK.InputAction.KeyUp );
	}

	/// <summary>
	/// Persisted camera zoom. It defaults to 1 (fully out) when unset. The setter does not clamp,
	/// so callers keep the value in [0,1].
	/// </summary>
	public float Zoom {
		get {
			if (PlayerPrefs.HasKey(KEY_ZOOM)) {
				return PlayerPrefs.GetFloat(KEY_ZOOM);
			}
			return 1f;
		}
		set {
			PlayerPrefs.SetFloat(KEY_ZOOM, value);
		}
	}

	public int Times {
		get {
			// Best completion time for this level in whole seconds. 0 means nothing has been
			// recorded yet.
			string key = string.Format ("{0}_{1}", KEY_TIMES, Application.loadedLevelName);
			if (PlayerPrefs.HasKey(key)) {
				return PlayerPrefs.GetInt(key);
			}
			return 0;
		}
		set {
			string key = string.Format ("{0}_{1}", KEY_TIMES, Application.loadedLevelName);
			PlayerPrefs.SetInt(key, value);
		}
	}

	/// <summary>
	/// Best score for this level. 0 means nothing has been recorded yet.
	/// </summary>
	public int Scores {
		get {
			string key = string.Format ("{0}_{1}", KEY_SCORES, Application.loadedLevelName);
			if (PlayerPrefs.HasKey(key)) {
				return PlayerPrefs.GetInt(key);
			}
			return 0;
		}
		set {
			string key = string.Format ("{0}_{1}", KEY_SCORES, Application.loadedLevelName);
			PlayerPrefs.SetInt(key, value);
		}
	}

	// Other functions
	public bool CanShoot() {
		// Shooting is allowed in debug mode, or when a menu handler exists and no menu is open.
		// With no MenuSystemHandler it returns false unless DebugOn is set.
		if(DebugOn || (null != MenuSystemHandler.Singleton && MenuSystemHandler.Singleton.State == MenuSystemEvent.MenuStates.NONE))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Collectable count kept under a single global key, shared by all levels.
	/// </summary>
	public int GetCoinScore(){
		string key = "CoinScore";
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key);
		}
		return 0;
	}
	
	void SetCoinScore(int score)
	{
		string key = "CoinScore";
		PlayerPrefs.SetInt(key, score);
	}

	public int GetDeaths() {
		// Per-level key "<level>DeathCount". Start resets it to 0, so it counts deaths since this
		// level was loaded.
		string key = string.Format("{0}DeathCount", Application.loadedLevelName);
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key);
		}
		return 0;
	}

	public int GetLifetimeDeaths() {
		// Per-level lifetime count. Nothing here resets it.
		string key = string.Format("{0}LifetimeDeathCount", Application.loadedLevelName);
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key);
		}
		return 0;
	}

	void SetDeaths(int deaths) {
		string key = string.Format("{0}DeathCount", Application.loadedLevelName);
		PlayerPrefs.SetInt(key, deaths);
	}

	void SetLifetimeDeaths(int deaths) {
		string key = string.Format("{0}LifetimeDeathCount", Application.loadedLevelName);
		PlayerPrefs.SetInt(key, deaths);
		// A08 fires only on the increment that makes this level's lifetime count exactly 100.
		// Later increments skip it.
		if(deaths == 100){
			AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A08);
		}
	}

	public void OuyaMenuButtonUp() {
		// The OUYA menu button becomes a BUTTON_SYSTEM KeyUp, which HandleButtonEvents treats as
		// the pause request on OUYA.
		if(OuyaSDK.IsOUYA()) {
			HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_SYSTEM, OuyaSDK.InputAction.KeyUp );
		}
	}

	public void OuyaOnPause() {
		// A timeScale of 0 freezes physics and FixedUpdate, but the DateTime-based level timer
		// keeps running.
		Time.timeScale = 0f;
		ToggleGameAudio(false);
	}
	public void OuyaOnResume() {
		Time.timeScale = 1f;
		ToggleGameAudio(true);
	}

	// Unity Events
	void Awake() {
		// Beta unlock
		if (OuyaSDK.IsOUYA()) {
			// A stored full-unlock flag of 1 clears both restrictions. Otherwise, on OUYA only, a
			// level index of 11 or more marks demo mode.
			if (PlayerPrefs.HasKey("FULL_GAME_UNLOCKED") && PlayerPrefs.GetInt("FULL_GAME_UNLOCKED") == 1) {
				IsDemo = false; IsBeta = false;
			} else if (Application.loadedLevel >= 11 ) {
				Debug.Log(string.Format( "Demo detected level={0}", Application.loadedLevel ));
				IsDemo = true;
			}
		}

		// A stored 1 means sound on and 0 means muted, matching what HandleButtonEvents writes.
		// With no key, m_mute stays false and audio is left alone.
		if(PlayerPrefs.HasKey( "Mute" ))
		{
			if(PlayerPrefs.GetInt( "Mute" ) > 0)
			{ m_mute = false; }
			else
			{ m_mute = true; }

			ToggleGameAudio(!m_mute);
		}

		// Set singleton
		m_instance = this;

		// Subscribes to controller button events. OnDestroy removes the same delegate.
		OuyaInputManager.OuyaButtonEvent.addButtonEventListener( HandleButtonEvents );

		// Set global settings
		Physics.gravity = new Vector3(0f, -Gravity, 0f);

		// Sets global layer collision rules before any physics step of the level.
		IgnoreLayers ();

		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);
		OuyaSDK.registerMenuButtonUpListener(this);

		// Places the camera from the saved zoom. This needs Camera.main to exist during Awake.
		UpdateZoom();
		// Registered in Awake so this object receives the START event that Start raises.
		LevelEvent.addEventListener(HandleLevelEvent);
		AudioEvent.addEventListener(HandleAudioEvent);
	}

	// Use this for initialization
	void Start () {
		GameObject labelObject = GameObject.Find("LevelTime");
		if(labelObject)
		{ m_Leveltime = labelObject.GetComponent<UILabel>(); }

		labelObject = GameObject.Find("LevelScore");
		if(labelObject)
		{ m_LevelScore = labelObject.GetComponent<UILabel>(); }

		// Clears any open menu so CanShoot and the input gating in Update and FixedUpdate allow
		// play.
		MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.NONE);

		// Devices bound to a player. A non-zero count is treated as a connected controller.
		List<OuyaGameObject.Device> lstPlayerDevs = OuyaGameObject.devices.FindAll(delegate( OuyaGameObject.Device d ) { return !d.player.Equals( OuyaSDK.OuyaPlayer.none ); });

		// The saved device type decides the input flags. If the key is missing or holds an
		// unmatched value, the inspector values stay.
		if (PlayerPrefs.HasKey("device_type")) {
			switch (PlayerPrefs.GetString ("device_type")) {
			case MenuSystemHandler.DEVICE_OUYA:
				EnableMouseUI = false;
				EnableJoyStick = true;
				EnableTouchUI = false;
				// TouchUI must be assigned for every device branch.
				TouchUI.gameObject.SetActive( false );
				break;
			case MenuSystemHandler.DEVICE_ANDROID:
				EnableMouseUI = false;
				if(lstPlayerDevs.Count > 0)
				{
					EnableJoyStick = true;
					TouchUI.gameObject.SetActive( false );
					EnableTouchUI = false;
				}
				else
				{
					EnableJoyStick = false;
					EnableMouseUI = false;
					EnableTouchUI = true;
					TouchUI.gameObject.SetActive( true );
				}
				break;
			case MenuSystemHandler.DEVICE_DESKTOP:
				TouchUI.gameObject.SetActive( false );
				EnableTouchUI = false;
				if(lstPlayerDevs.Count > 0)
				{
					EnableJoyStick = true;
					EnableMouseUI = false;
				}
				else
				{
					EnableJoyStick = false;
					EnableMouseUI = true;
				}
				break;
			}
		}
		// Forces mouse input after the device choice. EnableTouchUI is left as chosen above.
		if(MenuSystemHandler.OverrideJoystick) {
			EnableJoyStick = false;
			EnableMouseUI = true;
		}

		// Resets the time scale, which a previous COMPLETE event or OUYA pause may have set to 0.
		Time.timeScale = 1f;
		playerEntity.transform.position = SpawnPoint.position;

		// Puts the main blob at the spawn point at full size and gives the core the blob as its
		// parent matter.
		playerEntity.MainBlob.transform.position = SpawnPoint.position;
		playerEntity.MainBlob.transform.rotation = Quaternion.identity;
		playerEntity.MainBlob.SetSize(playerEntity.GetMaxSize());
		playerEntity.Core.SetParentMatter(playerEntity.MainBlob);
		// The spawn effect instance is destroyed after 2 seconds.
		GameObject.Destroy(GameObject.Instantiate(playerEntity.SpawnEffect, SpawnPoint.position, Quaternion.identity), 2);

		// The meter shows matter available to shoot. For example, with max size 3 and min size 1
		// it starts at 2.
		playerEntity.SetMatterMeter(playerEntity.GetMaxSize() - playerEntity.GetMinSize());

		// Persisted per-level deaths restart at 0 on every load.
		SetDeaths( 0 );

		// Level numbers passed in events are loadedLevel - 1. HandleLevelEvent handles START by
		// resetting counters and capturing interactives.
		LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.START);

		// Award state reset
		this.Award18 = false;
		this.Award23 = false;
		this.MitosisShotCount = 0;
		this.RetractShotCount = 0;
		this.SmallMitosisShotCount = 0;
	}

	// Sets zoom factor
	// (careful, sets backside vector before front!)
	void UpdateZoom() {
		// Get current position
		Vector3 pos = Camera.main.transform.localPosition;
		// For example, Zoom 0.5 gives (0, 17.75, -56.29) before x is replaced.
		Vector3 setPos = Vector3.Lerp(m_cameraMaxIn, m_cameraMaxOut, Zoom);

		// Preserve X-axis
		setPos.x = pos.x;

		// Store new position
		Camera.main.transform.localPosition = setPos;
	}

	// Update is called once per frame
	void FixedUpdate () {
		// HUD and state handling run before the destruction queues are drained, so objects queued
		// earlier still exist during them.
		FixedGameStates();
		FixedUpdateTimeLabel();
		FixedUpdateScoreLabel();

		if(null != playerEntity.MainBlob)
		{
			// Keeps the core's default position on the main blob.
			playerEntity.GetMainCore().SetDefaultPosition(playerEntity.MainBlob.transform.position);
		}

		// Each loop destroys index 0 and then removes it until the queue is empty. The true
		// argument lets DestroyImmediate also destroy assets.
		while(m_destroyMatter.Count > 0) 
		{
			GameObject.DestroyImmediate(m_destroyMatter[0].gameObject, true);
			m_destroyMatter.RemoveAt(0);
		}

		while(m_destroyGameObject.Count > 0) 
		{
			GameObject.DestroyImmediate(m_destroyGameObject[0], true);
			m_destroyGameObject.RemoveAt(0);
		}
		while(m_destroyRigidBody.Count > 0) 
		{
			// Destroying a Rigidbody or Collider component removes only that component, not its
			// GameObject.
			GameObject.DestroyImmediate(m_destroyRigidBody[0], true);
			m_destroyRigidBody.RemoveAt(0);
		}
		while(m_destroyCollider.Count > 0) 
		{
			GameObject.DestroyImmediate(m_destroyCollider[0], true);
			m_destroyCollider.RemoveAt(0);
		}

		// Holding LB raises Zoom (camera out) and RB lowers it (camera in) by fixedDeltaTime per
		// step, so the full range takes about one second of holding. The inequality check skips
		// writes once a limit is reached.
		if (null != MenuSystemHandler.Singleton && MenuSystemHandler.Singleton.State == MenuSystemEvent.MenuStates.NONE) {
			if (OuyaInputManager.GetButton("LB", OuyaSDK.OuyaPlayer.player1)) {
				float value = Zoom;
				float target = Mathf.Clamp(value + Time.fixedDeltaTime, 0f, 1f);
				if (target != value) {
					Zoom = target;
					UpdateZoom();
				}
			}
			if (OuyaInputManager.GetButton("RB", OuyaSDK.OuyaPlayer.player1)) {
				float value = Zoom;
				float target = Mathf.Clamp(value - Time.fixedDeltaTime, 0f, 1f);
				if (target != value) {
					Zoom = target;
					UpdateZoom();
				}
			}
		}

		// A dead player is handled only after MenuPopupDelay has set PopupMenu.
		// RestoreLastCheckpoint puts the state back to Play, so this runs once per death.
		switch (playerEntity.GetPlayerState()) {
		case PlayerEntity.PlayerState.dead:
			if (m_gameState == GameStates.PopupMenu) {
				LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.DEATH);
				RestoreLastCheckpoint();
			}
			break;
		case PlayerEntity.PlayerState.win:
			// A win is handled only in PopupMenu with no menu open.
			if (m_gameState == GameStates.PopupMenu && null != MenuSystemHandler.Singleton && MenuSystemHandler.Singleton.State == MenuSystemEvent.MenuStates.NONE) {
				// Collectable thresholds add up. For example, a score of 25 raises A00 and A06 but
				// not A07.
				if(PlayerPrefs.HasKey("CoinScore"))
				{
					int score = PlayerPrefs.GetInt("CoinScore");
					if(score > 0)
					{ AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A00); }

					if(score >= 20)
					{ AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A06); }
					if(score >= 40)
					{ AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A07); }
				}

				// Influenced best awards
				if(Application.loadedLevel == 19) {
					if(this.MitosisShotCount <= 2) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A21);
					}
					if(this.RetractShotCount == 0) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A22);
					}
				}
				if(this.Award18) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A18);
				}
				if(Application.loadedLevel == 6 && this.GetElapsed() <= 5) {
					AwardEvent.awardEvent (AwardTriggerCustom.AwardID.A16);
				}
				// GetDeathCount is m_deathCount, the DEATH events counted since START.
				if(GameLogic.Singleton.GetDeathCount() == 0 && Application.loadedLevel != 2) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A09);
				}

				// Now get the proper awards
				if (Application.loadedLevel == 11) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A01);
					if(GameLogic.Singleton.GetDeathCount() == 0) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A12);
					}
					if(this.GetElapsed() < 37 && this.CollectableFound) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A19);
					}
				}
				if (Application.loadedLevel == 12 && this.CollectableFound) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A20);
				}
				if(Application.loadedLevel == 19 && !this.Award23) {
					AwardEvent.awardEvent (AwardTriggerCustom.AwardID.A23);
				}
				if (Application.loadedLevel == 21) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A02);
					if(GameLogic.Singleton.GetDeathCount() == 0) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A13);
					}
				}
				if(Application.loadedLevel == 23) {
					// Stores a flag for the chosen path and saves it at once. A24 is raised once
					// the UP, DOWN and MIDDLE flags all exist, even across sessions.
					PlayerPrefs.SetInt(string.Format("Award23State_{0}", AwardTriggerCustom.ChoosenPath.ToString()), 1);
					PlayerPrefs.Save();

					// Check for completeness
					if(PlayerPrefs.HasKey(string.Format("Award23State_{0}", AwardTriggerCustom.Award22States.UP.ToString()))
						&& PlayerPrefs.HasKey(string.Format("Award23State_{0}", AwardTriggerCustom.Award22States.DOWN.ToString()))
					   && PlayerPrefs.HasKey(string.Format("Award23State_{0}", AwardTriggerCustom.Award22States.MIDDLE.ToString()))) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A24);
					}
				}

				if(Application.loadedLevel == 24 && this.SmallMitosisShotCount == 0) {
					AwardEvent.awardEvent (AwardTriggerCustom.AwardID.A25);
				}
				
				if (Application.loadedLevel == 31) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A03);
					if(GameLogic.Singleton.GetDeathCount() == 0) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A14);
					}
				}
				// Level index 41 goes to the end-game menu and does not raise COMPLETE, so no time
				// or score is saved there. The full game raises COMPLETE, which saves the time and
				// score and sets timeScale to 0. Beta and demo go to the store menu.
				if (Application.loadedLevel == 41) {
					AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A04);
					if(GameLogic.Singleton.GetDeathCount() == 0) {
						AwardEvent.awardEvent(AwardTriggerCustom.AwardID.A15);
					}
					MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.ENDGAME);
				} else if (!IsBeta && !IsDemo) {
					LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.COMPLETE);
					MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.COMPLETE);
				} else if (IsBeta) {
					MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.STORE);
				} else if ( IsDemo ) {
					MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.STORE);
				}
			}
			break;
		}
	}

	public float ScrollWheel {
		get { 
			// Mouse wheel axis: negative when scrolled down, positive when scrolled up, 0 when
			// idle.
			return Input.GetAxis ("Mouse ScrollWheel"); //I can change it to other events, like a mobile gesture...
		}
	}

	void Update() {
		// Input is read only in debug mode or when no menu is open.
		if (DebugOn || (null != MenuSystemHandler.Singleton && MenuSystemHandler.Singleton.State == MenuSystemEvent.MenuStates.NONE)) {
			// OUYA version
			if (EnableJoyStick) {
				if( playerEntity ) { playerEntity.Move( OuyaInputManager.GetAxis( "LX", OuyaSDK.OuyaPlayer.player1 ), 0f, 0f ); }
				// Raw right-stick values in [-1,1]. Shooting needs a magnitude above 0.4.
				m_aimPoint = new Vector2(OuyaInputManager.GetAxis("RX", OuyaSDK.OuyaPlayer.player1), OuyaInputManager.GetAxis ("RY", OuyaSDK.OuyaPlayer.player1));
				if( playerEntity ) { playerEntity.AimWithController(m_aimPoint.x, m_aimPoint.y, 0); }
			} else if (EnableTouchUI) {
				// Touch mode only moves here. Shots and retracts arrive through the OnAimTouchUp
				// and OnRetract callbacks.
				Vector3 moveDir = NGUIJoystick.Singleton.GetMove();
				playerEntity.Move(moveDir.x, 0f, 0f);
			} else if (EnableMouseUI) {
				// Pixel offset from the screen centre, so the 0.4 aim threshold passes except
				// within a pixel of the centre.
				m_aimPoint = new Vector2(Input.mousePosition.x - Screen.width/2, Input.mousePosition.y - Screen.height/2);
				playerEntity.AimWithMouse();

				playerEntity.Move(Input.GetAxis("Horizontal"),0,0);

				// Keyboard and mouse are mapped onto controller keys: Space to A (retract), left
				// click to RT, right click to LT, Escape to Y (pause off OUYA), X to U (mute).
				if (Input.GetKeyDown (KeyCode.Space)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_A, OuyaSDK.InputAction.KeyDown );
				}

				if (Input.GetMouseButtonDown (0)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_RT, OuyaSDK.InputAction.KeyDown );
				}
				if (Input.GetMouseButtonDown (1)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_LT, OuyaSDK.InputAction.KeyDown );
				}

				if (Input.GetKeyDown (KeyCode.Escape)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_Y, OuyaSDK.InputAction.KeyDown );
				}

				if (Input.GetKeyDown (KeyCode.X)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_U, OuyaSDK.InputAction.KeyDown );
				}

				if (Input.GetKeyDown (KeyCode.R)) {
					HandleButtonEvents( OuyaSDK.OuyaPlayer.player1, OuyaSDK.KeyEnum.BUTTON_O, OuyaSDK.InputAction.KeyDown );
				}

				// Scrolling down zooms out and up zooms in, by 4 × deltaTime per frame whatever
				// the wheel amount, clamped to [0,1].
				if (ScrollWheel < 0) { float value = Zoom;
					float target = Mathf.Clamp(value + 4.0f * Time.deltaTime, 0f, 1f);
					if (target != value) {
						Zoom = target;
						UpdateZoom();
					}
				} else if (ScrollWheel > 0) { float value = Zoom;
					float target = Mathf.Clamp(value - 4.0f * Time.deltaTime, 0f, 1f);
					if (target != value) {
						Zoom = target;
						UpdateZoom();
					}
				}
			}
		}
	}

	/// <summary>
	/// Play refreshes the HUD from PlayerPrefs on every physics step. NextLevel starts a load only
	/// when none is in progress.
	/// </summary>
	void FixedGameStates() {
		switch (m_gameState) {
		case GameStates.Play:
			// HUD management
			if( CoinScore ) { CoinScore.text = string.Format( "Collectables: {0}", GetCoinScore() ); }
			if( DeathCount ) { DeathCount.text = string.Format( "Deaths: {0}", GetDeaths() ); }
			break;
		case GameStates.Pause:
			break;
		case GameStates.Reload:
			break;
		case GameStates.NextLevel:
			if(!Application.isLoadingLevel) {
				Application.LoadLevel(m_gameNextLevel);
			}
			break;
		case GameStates.Loading:
			break;
		}
	}

	/// <summary>
	/// Shared input handler. Events from players other than player1 are ignored.
	/// </summary>
	public void HandleButtonEvents( OuyaSDK.OuyaPlayer p, OuyaSDK.KeyEnum b, OuyaSDK.InputAction bs ) {
		if ( !OuyaSDK.OuyaPlayer.player1.Equals( p ) ) {
			return;
		}

		// The pause request is the system key release on OUYA and the Y key press elsewhere. It
		// opens the pause menu only in Play, with the player alive and no menu open.
		if ((OuyaSDK.IsOUYA()
			&& b.Equals(OuyaSDK.KeyEnum.BUTTON_SYSTEM)
			&& bs.Equals(OuyaSDK.InputAction.KeyUp))
			||(!OuyaSDK.IsOUYA()
			&& b.Equals(OuyaSDK.KeyEnum.BUTTON_Y)
			&& bs.Equals(OuyaSDK.InputAction.KeyDown))) {
			switch (m_gameState) {
			case GameStates.Play:
				// pause game
				if(playerEntity.GetPlayerState().Equals(PlayerEntity.PlayerState.alive)) {
					if(null != MenuSystemHandler.Singleton && MenuSystemHandler.Singleton.State == MenuSystemEvent.MenuStates.NONE) {
						this.m_gameState = GameStates.PopupMenu;
						MenuSystemEvent.menuEvent(MenuSystemEvent.MenuStates.PAUSE);
					}
				}
				break;
			case GameStates.Pause:
				break;
			case GameStates.PopupMenu:
				break;
			}
		} else if (b.Equals(OuyaSDK.KeyEnum.BUTTON_U) 
			&& bs.Equals(OuyaSDK.InputAction.KeyDown)) {
			switch(m_gameState) {
			case GameStates.Play:
				m_mute = !m_mute;
				ToggleGameAudio(!m_mute);
				if(m_mute)
				{ PlayerPrefs.SetInt( "Mute", 0 ); }
				else
				{ PlayerPrefs.SetInt( "Mute", 1 ); }
				break;
			case GameStates.Pause:
				break;
			case GameStates.PopupMenu:
				break;
			}
		}
		else if (b.Equals(OuyaSDK.KeyEnum.BUTTON_RT) && bs.Equals(OuyaSDK.InputAction.KeyDown)) {

			switch (m_gameState) {
			case GameStates.Play:
				// Touch mode skips the alive and aim checks. Remaining is the size above the
				// minimum, and a shot needs it to be at least the minimum. For example, min 1 and
				// size 2.5 give remaining 1.5, which is split off and leaves the blob at size 1.
				if (((playerEntity.GetPlayerState() == PlayerEntity.PlayerState.alive) && m_aimPoint.magnitude > 0.4f) || this.EnableTouchUI) {
					if( playerEntity.MainBlob) {
						float remainingMatter = playerEntity.MainBlob.GetSize() - playerEntity.GetMinSize();
						if(playerEntity.GetMinSize() <= remainingMatter) {
							LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.SHOOT);
							playerEntity.Mitosis(remainingMatter);
							// Counted for A25, which level index 24 grants only when this stays 0.
							Singleton.SmallMitosisShotCount++;
						}
					}
				}
				break;
			case GameStates.Pause:
				break;
			case GameStates.PopupMenu:
				break;
			}
		} else if (b.Equals(OuyaSDK.KeyEnum.BUTTON_LT) && bs.Equals(OuyaSDK.InputAction.KeyDown)) {

			switch (m_gameState) {
			case GameStates.Play:
				if (playerEntity.GetPlayerState() == PlayerEntity.PlayerState.alive) {
					// Rate-limited to one shot per 100 ms of wall-clock time unless touch mode is
					// on. It fires twice the size increment and requires only that the size exceed
					// the minimum.
					if ((m_aimPoint.magnitude > 0.4f && m_timerFireRate < DateTime.Now) || this.EnableTouchUI) {
						m_timerFireRate = DateTime.Now + TimeSpan.FromMilliseconds(100);
						if( playerEntity.MainBlob) {
							if(playerEntity.MainBlob.GetSize() - playerEntity.GetMinSize() > 0f) {
								LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.SHOOT);
								playerEntity.Mitosis(playerEntity.GetSizeIncrement()*2);
							} else {
								playerEntity.SetEntityText("Out of matter!");
							}
						}
					}
				}
				break;
			case GameStates.Pause:
				break;
			case GameStates.PopupMenu:
				break;
			}
		} else if (b.Equals(OuyaSDK.KeyEnum.BUTTON_A) && bs.Equals(OuyaSDK.InputAction.KeyDown)) {

			// A press pulls split matter back while alive. OnRetract does the same for touch
			// without the alive check.
			switch(m_gameState) {
			case GameStates.Play:
				if(playerEntity && playerEntity.GetPlayerState() == PlayerEntity.PlayerState.alive) {
					playerEntity.ReverseMitosis();
				}
				break;
			case GameStates.Pause:
				break;
			case GameStates.PopupMenu:
				break;
			}
		}
	}

	/// <summary>
	/// Restarts the wall-clock timer and turns on the time and score label updates.
	/// </summary>
	void ResetElapsed() {
		m_timerElapsed = DateTime.Now;
		m_elapsedUpdate = true;
	}

	public int GetElapsed() {
		// Whole seconds, truncated. For example, 36.9 s gives 36.
		return (int)(System.DateTime.Now - m_timerElapsed).TotalSeconds;
	}

	void StopElapsed() {
		m_elapsedUpdate = false;
	}

	void SaveElapsed() {
		// Keeps the lowest time. A stored 0 counts as unset and is always overwritten.
		if (Times == 0) {
			Times = GetElapsed();
		} else if (Times > GetElapsed()) {
			Times = GetElapsed();
		}
	}

	public int GetDeathCount() {
		return m_deathCount;
	}

	public int GetScore() {
		// Each part is clamped to [0,1000]. For example, 100 s, 2 deaths, 30 shots, the
		// collectable and the 5000 completion bonus give 700 + 600 + 850 + 1000 + 5000 = 8150.
		// Time reaches 0 at 334 s, deaths at 5 and shots at 200.
		int timeScore = Mathf.Clamp (1000 - 3 * GetElapsed (), 0, 1000);
		int deathScore = Mathf.Clamp (1000 - 200 * m_deathCount, 0, 1000);
		int shotScore = Mathf.Clamp (1000 - 5 * m_shotCount, 0, 1000);
		int collectableScore = 0;

		if (CollectableFound) {
			collectableScore = 1000;
		}

		return Mathf.Max(0, m_scoreBonus + timeScore + deathScore + shotScore + collectableScore);
	}

	void SaveScore() {
		// Keeps the highest score. A stored 0 counts as unset.
		if (Scores == 0) {
			Scores = GetScore();
		} else if (Scores < GetScore()) {
			Scores = GetScore();
		}
	}

	void ResetScoreBonus() {
		m_scoreBonus = 0;
	}

	void AddScoreBonus() {
		// Assigns rather than adds, so a second COMPLETE cannot stack the bonus.
		m_scoreBonus = 5000;
	}

	void ResetDeaths() {
		m_deathCount = 0;
	}

	void AddDeath() {
		m_deathCount ++;
	}

	void ResetShots() {
		m_shotCount = 0;
	}

	void AddShot() {
		m_shotCount ++;
	}

	void FixedUpdateTimeLabel() {
		if (m_elapsedUpdate) {
			TimeSpan diff = System.DateTime.Now - m_timerElapsed;
			if (m_Leveltime) {
				// Tenths come from Milliseconds / 100. For example, 1 min 5.432 s shows "Time:
				// 00:01:05.4".
				m_Leveltime.text = String.Format("Time: {0:00}:{1:00}:{2:00}.{3:0}", diff.Hours, diff.Minutes, diff.Seconds, diff.Milliseconds / 100);
			} else {
				Debug.LogError("Can't find LevelTime label");
			}
		}
	}

	void FixedUpdateScoreLabel() {
		if (m_elapsedUpdate) {
			if (m_LevelScore) {
				// Padded to four digits. For example, 850 shows "Score: 0850".
				m_LevelScore.text = String.Format("Score: {0:0000}", GetScore());
			} else {
				Debug.LogError("Can't find LevelScore label");
			}
		}
	}

	void RememberBossState() {
		// Records the boss blob position at START so ResetBossState can restore it after each
		// player death.
		if(null != BossEntity.Singleton && null != BossEntity.Singleton.MainBlob)
			m_bossStartPos = BossEntity.Singleton.MainBlob.transform.position;
	}

	void ResetBossState() {
		if(null != BossEntity.Singleton && null != BossEntity.Singleton.MainBlob)
			BossEntity.Singleton.ResetBossState(m_bossStartPos);
	}

	// Master is the listener's volume, music the main camera's source and SFX the player core's.
	void HandleAudioEvent(float Volume, AudioEvent.EventType Type) {
		switch (Type) {
		case AudioEvent.EventType.MASTER:
			AudioListener.volume = Volume;
			break;
		case AudioEvent.EventType.MUSIC:
			Camera.main.GetComponent<AudioSource>().volume = Volume;
			break;
		case AudioEvent.EventType.SFX:
			playerEntity.CoreAudioSource.volume = Volume;
			break;
		}
	}

	/// <summary>
	/// The level name and number are ignored. Only the state selects the action.
	/// </summary>
	void HandleLevelEvent(string LevelName, int LevelNumber, LevelEvent.LevelState State) {
		switch (State) {
		case LevelEvent.LevelState.START:
			// Written only when missing, so a stored level is never overwritten here.
			if (!PlayerPrefs.HasKey ("CurrentLevel")) {
				PlayerPrefs.SetInt ("CurrentLevel", Application.loadedLevel);
			}

			Time.timeScale = 1f;
			ResetElapsed();
			ResetScoreBonus();
			ResetDeaths();
			ResetShots();
			RememberBossState();
			m_interactives.Clear();
			// Applies saved volumes, defaulting each to 1.
			HandleAudioEvent(PlayerPrefs.GetFloat("Audio_Master", 1f), AudioEvent.EventType.MASTER);
			HandleAudioEvent(PlayerPrefs.GetFloat("Audio_Music", 1f), AudioEvent.EventType.MUSIC);
			HandleAudioEvent(PlayerPrefs.GetFloat("Audio_SFX", 1f), AudioEvent.EventType.SFX);

			// Snapshots the direct children of "_Interactives": their positions and whether their
			// animation was playing, for CHECKPOINT_RESPAWN to restore.
			GameObject interactives = GameObject.Find("_Interactives");
			if (null == interactives) {
				Debug.Log("No interactives found");
			} else {
				for(int i = 0; i < interactives.transform.childCount; i++) {
					Transform t = interactives.transform.GetChild(i);
					if(t && t.gameObject) {
						InteractiveItem item = new InteractiveItem();
						item.Position = t.position;
						item.RefGameObject = t.gameObject;
						if(t.gameObject.animation) {
							item.AnimationIsPlaying = t.gameObject.animation.isPlaying;
						}
						m_interactives.Add(item);
					}
				}
			}
			break;
		case LevelEvent.LevelState.CHECKPOINT_PASS:
			break;
		case LevelEvent.LevelState.CHECKPOINT_RESPAWN:
			// Puts interactives back at their START positions and stops and rewinds animations
			// that were not playing at START. Animations that were playing keep running.
			if( null != Singleton.Collectable && !Singleton.CollectableFound ) {
				Singleton.Collectable.SetActive(true);
			}
			foreach (InteractiveItem item in m_interactives) {
				if (item.RefGameObject) {
					item.RefGameObject.transform.position = item.Position;
					if(!item.AnimationIsPlaying && item.RefGameObject.animation && item.RefGameObject.animation.isPlaying) {
						item.RefGameObject.animation.Stop();
						item.RefGameObject.animation.Rewind();
					}
				}
			}
			break;
		case LevelEvent.LevelState.DEATH:
			// Raised from FixedUpdate just before RestoreLastCheckpoint.
			AddDeath ();
			ResetBossState();
			break;
		case LevelEvent.LevelState.SHOOT:
			AddShot();
			break;
		case LevelEvent.LevelState.COMPLETE:
			// The bonus comes first so the refreshed score label includes it. The labels are
			// refreshed before StopElapsed because they update only while the timer flag is set.
			// Saving follows, and timeScale 0 freezes play.
			AddScoreBonus();
			FixedUpdateTimeLabel();
			FixedUpdateScoreLabel();
			StopElapsed();
			SaveElapsed();
			SaveScore();
			Time.timeScale = 0;
			break;
		case LevelEvent.LevelState.END:
			// Clears the per-level state the same way START does, without recapturing
			// interactives.
			m_interactives.Clear();
			ResetElapsed();
			ResetScoreBonus();
			ResetDeaths();
			ResetShots();
			break;
		}
	}

	/// <summary>
	/// Adds a piece once. Returns false if it is already listed.
	/// </summary>
	public bool AddPiece(PlayerMatter matter) {
		if (playerEntity.PieceList.Contains(matter)) {
			return false;
		}
		playerEntity.PieceList.Add(matter);
		return true;
	}

	public void DestroyGameObject(GameObject go) {
		m_destroyGameObject.Add(go);
	}

	/*
	* Unity is not fond of deleting objects during certain operations
	* This is a safe way to do it
	*/
	public bool DestroyMatterSafe(PlayerMatter matter) {
		// Refuses null, a missing main blob, and the main blob itself. Otherwise it deactivates
		// the piece at once so it stops acting this step, takes it out of PieceList and queues it
		// once. It returns true even if the piece was already queued.
		if (null == matter) { return false; }
		
		PlayerMatter mainBlob = playerEntity.MainBlob;
		if (null == mainBlob) { return false; }
		if (matter == mainBlob) { return false; }

		matter.gameObject.SetActive(false);
		// Put it on our list and get it out of our collections
		if (playerEntity.PieceList.Contains(matter)) {
			playerEntity.PieceList.Remove(matter);
		}
		if (false == m_destroyMatter.Contains(matter)) {
			m_destroyMatter.Add(matter);
		}

		return true;
	}

	public bool IsMarkedForDeletion(PlayerMatter matter) {
		return m_destroyMatter.Contains(matter);
	}

	public void CapVelocity(Rigidbody rb) {
		// Returns early for a zero velocity. Otherwise it scales the velocity down to MaxSpeed and
		// keeps its direction. For example, (30,40,0) with MaxSpeed 25 becomes (15,20,0).
		if (rb.velocity == Vector3.zero) return;

		float magnitude = Vector3.Magnitude(rb.velocity);
		if (magnitude > GameLogic.Singleton.playerEntity.MaxSpeed) {
			rb.velocity = rb.velocity / magnitude * GameLogic.Singleton.playerEntity.MaxSpeed;
		}
	}

	/// <summary>
	/// Depth-first: sets the node's layer, then the layers of all descendants.
	/// </summary>
	public void SetLayerRecursively(Transform t, int layer) {
		t.gameObject.layer = layer;
		for (int i=0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			SetLayerRecursively(child, layer);
		}
	}

	public void DestroyRigidBody(Rigidbody rb) {
		m_destroyRigidBody.Add(rb);
	}

	/// <summary>
	/// Queues every Rigidbody in the hierarchy. They are removed on the next FixedUpdate.
	/// </summary>
	public void DestroyRigidBodyRecursively(Transform t) {
		Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
		if (rb) {
			DestroyRigidBody(rb);
		}

		for (int i=0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			DestroyRigidBodyRecursively(child);
		}

	}

	public void DestroyCollider(SphereCollider c) {
		m_destroyCollider.Add(c);
	}

	/// <summary>
	/// Only SphereCollider components are queued. Other collider types are left alone.
	/// </summary>
	public void DestroyColliderRecursively(Transform t) {
		SphereCollider c = t.gameObject.GetComponent<SphereCollider>();
		if (c) {
			DestroyCollider(c);
		}
		
		for (int i=0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			DestroyColliderRecursively(child);
		}
	}

	/*
	 * Used for combining matter back into one
	 */
	public void CombineMatter(PlayerMatter a, PlayerMatter b) {
		// make sure we're dealing with non-null 
		if (a == null || b == null) { 
			return; 
		} 

		// Skips the merge if either piece is retracting or already queued for deletion.
		if (a.GetMatterState(PlayerMatter.MatterState.reverseMitosis) || b.GetMatterState(PlayerMatter.MatterState.reverseMitosis)) {
			return;
		}

		// verify neither are already tagged for deletion
		if (Singleton.IsMarkedForDeletion(a)) { 
			return; 
		} 
		if (Singleton.IsMarkedForDeletion(b)) { 
			return;
		}

		// calculate new size
		float newSize = Mathf.Min(a.GetSize() + b.GetSize(), playerEntity.GetMaxSize());

		// The shootable-matter meter changes only when the main blob takes part.
		if (a.name.Equals ("MainBlob") || b.name.Equals ("MainBlob")) {
			float magMatter = newSize - playerEntity.GetMinSize ();
			playerEntity.SetMatterMeter (magMatter);
		}

		// a is absorbed into b unless a is the main blob, in which case b goes into a. If both are
		// named "MainBlob", nothing merges.
		if (!a.name.Equals ("MainBlob")) {
			DestroyMatterSafe(a);
			b.SetSize(newSize);
		} else if (!b.name.Equals ("MainBlob")) {
			DestroyMatterSafe(b);
			a.SetSize(newSize);
		}
	}

	private void RestoreLastCheckpoint() {
		// Destroy children
		while(playerEntity.PieceList.Count > 0) {
			PlayerMatter matter = playerEntity.PieceList[0];
			DestroyMatterSafe(matter);
		}

		// With no checkpoint found, the blob respawns where it is.
		Transform lastCheckPoint = playerEntity.FindLastCheckPoint();
		if (lastCheckPoint) {
			playerEntity.MainBlob.transform.position = lastCheckPoint.position;
		}
		float maxSize = playerEntity.GetMaxSize();
		playerEntity.MainBlob.SetSize(maxSize);
		// Moves the main blob to the entity's parent in the hierarchy.
		playerEntity.MainBlob.transform.parent = playerEntity.transform.parent;

		float magMatter = maxSize - playerEntity.GetMinSize();
		playerEntity.SetMatterMeter(magMatter);

		// Returning to Play and alive ends the death handling in FixedUpdate.
		Singleton.GameState = GameStates.Play;
		playerEntity.SetPlayerState(PlayerEntity.PlayerState.alive);

		GameObject.Destroy(GameObject.Instantiate(playerEntity.SpawnEffect, playerEntity.MainBlob.transform.position, playerEntity.MainBlob.transform.localRotation), 2);
		PlayerCore core = playerEntity.GetMainCore();
		// Turns the core and its child objects back on, since death handling hides them, starting
		// with the eye in MenuPopupDelay.
		core.gameObject.SetActive(true);
		core.AimPivot.SetActive(true);
		core.Influence.SetActive(true);
		core.ProgressBar.SetActive(true);
		playerEntity.MainBlob.gameObject.SetActive(true);
		playerEntity.Core.EyeTexture.gameObject.SetActive(true);
		// Clears leftover motion so the blob does not keep moving after the respawn.
		playerEntity.MainBlob.rigidbody.velocity = Vector3.zero;
		playerEntity.MainBlob.rigidbody.angularVelocity = Vector3.zero;

		if(!this.CollectableFound) {
			if(null != this.Collectable) {
				this.Collectable.SetActive(true);
			}
		}
	}

	public void OnAimTouchUp() {
		OuyaSDK.KeyEnum key = OuyaSDK.KeyEnum.BUTTON_RT;
		// The toggle set through SetShotToggle picks the small LT shot instead of the RT surplus
		// shot.
		if (this.m_shotToggle) {
			key = OuyaSDK.KeyEnum.BUTTON_LT;
		}
		HandleButtonEvents(OuyaSDK.OuyaPlayer.player1, key, OuyaSDK.InputAction.KeyDown);
	}

	public void OnRetract() {
		if(GameStates.Play == m_gameState && playerEntity)
		{
			playerEntity.ReverseMitosis();
		}
	}

	/// <summary>
	/// Mutes only the main camera's audio source. The source stays muted while the user mute is on,
	/// even if the flag asks for sound, so resuming does not override it.
	/// </summary>
	public void ToggleGameAudio(bool flag) {
		AudioSource camAudio = Camera.main.GetComponent<AudioSource>();
		if(this.m_mute || !flag)
		{ camAudio.mute = true; }
		else
		{ camAudio.mute = false; }
	}

	/// <summary>
	/// Updates both the persisted per-level count and the lifetime count, which can raise A08.
	/// </summary>
	public void IncrementDeaths() {
		SetDeaths( GetDeaths() + 1 );
		SetLifetimeDeaths(GetLifetimeDeaths() + 1);
	}

	public void IncrementCoinScore() {
		SetCoinScore(GetCoinScore() + 1);
	}

	private void IgnoreLayers() {
		// Sets global physics settings that stay in effect after this object is gone. The layer
		// names must exist in the project.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Core"), LayerMask.NameToLayer("Default"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Matter"), LayerMask.NameToLayer("Matter"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Matter"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("InfluenceCollider"), LayerMask.NameToLayer("MatterCollider"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("InfluenceCollider"), LayerMask.NameToLayer("InfluenceCollider"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("InfluenceCollider"), LayerMask.NameToLayer("Matter"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("InfluenceCollider"), LayerMask.NameToLayer("Default"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Core"), LayerMask.NameToLayer("Matter"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Core"), LayerMask.NameToLayer("Default"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Core"), LayerMask.NameToLayer("Player"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Core"), LayerMask.NameToLayer("MatterCollider"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("MatterCollider"), LayerMask.NameToLayer("Core"));
	}

	/// <summary>
	/// Coroutine for a death: it hides the eye, waits in scaled time (so it stalls while timeScale
	/// is 0), then marks the player dead in PopupMenu and raises CHECKPOINT_RESPAWN. FixedUpdate
	/// then restores the checkpoint.
	/// </summary>
	public IEnumerator MenuPopupDelay(float seconds) {
		playerEntity.Core.EyeTexture.gameObject.SetActive(false);

		yield return new WaitForSeconds(seconds);
		
		GameState = GameStates.PopupMenu;
		playerEntity.SetPlayerState(PlayerEntity.PlayerState.dead);
		LevelEvent.levelEvent(Application.loadedLevelName, Application.loadedLevel-1, LevelEvent.LevelState.CHECKPOINT_RESPAWN);
	}

	/// <summary>
	/// Removes every listener added in Awake so callbacks stop reaching this destroyed object, then
	/// resets the input manager's key states.
	/// </summary>
	void OnDestroy() {
		OuyaSDK.unregisterPauseListener(this);
		OuyaSDK.unregisterResumeListener(this);
		OuyaSDK.unregisterMenuButtonUpListener(this);
		LevelEvent.removeEventListener(HandleLevelEvent);
		AudioEvent.removeEventListener(HandleAudioEvent);
		OuyaInputManager.OuyaButtonEvent.removeButtonEventListener( HandleButtonEvents );
		OuyaInputManager.initKeyStates();
	}

	/// <summary>
	/// Snapshot of one interactive object's position and animation state, taken at START.
	/// </summary>
	public class InteractiveItem {
		public GameObject RefGameObject;
		public bool AnimationIsPlaying = false;
		public Vector3 Position = Vector3.zero;
	}
}
