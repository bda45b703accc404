/*
 * Builds every scene of the game in code and registers each one with Host under its index and
 * name, so that loading a scene runs its builder. The builders share small helpers that create
 * objects, components, colliders, UI widgets, materials and animations. Go records every
 * parentless object in a root list, and Roots reports that list with dead entries removed. Prefab
 * takes its object back out of the list. The menu builder makes one panel per menu state under a
 * single anchor and hands each panel to MenuSystemHandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using States = MenuSystemEvent.MenuStates;

/// <summary>
/// The game's scenes, built in code as the scene files would hold them: objects, components and
/// inspector values only. Art is blank: sprites are names, textures and materials empty.
/// </summary>
public static partial class Scenes {
	public const int LevelCount = 40;
	/// <summary>
	/// With 40 levels on scenes 2 to 41, the analytics example comes right after them, at index 42.
	/// </summary>
	public const int GAExample = LevelCount + 2;

	/// <summary>0 Splash, 1 MainMenu, 2..41 Level01..Level40 (level N is scene N+1), 42 GA_Example.</summary>
	public static void Register() {
		Host.RegisterScene(0, "Splash", Splash);
		Host.RegisterScene(1, "MainMenu", MenuRoot);
		for (int n = 1; n <= LevelCount; n++) {
			// Level n is registered as scene n + 1 with a two-digit name, so level 7 is scene 8,
			// "Level07". All forty share the one Level builder.
			Host.RegisterScene(n + 1, LevelName(n), Level);
		}
		Host.RegisterScene(GAExample, "GA_Example", GAExampleGame);
	}

	static bool Device(string name) {
		// The comparison ignores case. A null Host.Device, meaning a desktop run, matches no name.
		return string.Equals(Host.Device, name, StringComparison.OrdinalIgnoreCase);
	}

	public static string LevelName(int n) {
		return "Level" + n.ToString("00");
	}

	// ---- helpers ----

	static readonly List<GameObject> s_roots = new List<GameObject>();

	/// <summary>The live root objects that the builders made, oldest first (prefabs left out).</summary>
	public static List<GameObject> Roots() {
		// Objects destroyed since they were made test as false and are dropped here. The copy that
		// is returned means callers cannot change the list itself.
		s_roots.RemoveAll(g => !g);
		return new List<GameObject>(s_roots);
	}

	/// <summary>
	/// Only parentless objects go into the root list; children are reached through their parents.
	/// The position is local, and z is always 0.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent) {
			g.transform.parent = parent.transform;
		} else {
			s_roots.Add(g);
		}
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The setup delegate runs right after AddComponent and before the component is returned, so
	/// values it captures, such as a loop index, are read at that moment.
	/// </summary>
	static T Add<T>(this GameObject g, Action<T> set = null) where T : Component {
		T c = g.AddComponent<T>();
		if (set != null) {
			set(c);
		}
		return c;
	}

	/// <summary>
	/// Returns the same object so the call can be chained after Go.
	/// </summary>
	static GameObject Layer(this GameObject g, string layer) {
		g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	/// <summary>
	/// Panels start inactive unless told otherwise; menus rely on this to open one at a time.
	/// </summary>
	static UIPanel Panel(string name, GameObject parent, bool active = false) {
		return Go(name, parent, 0, 0, active).Add<UIPanel>();
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true) {
		return Go(name, parent, 0, 0, active).Add<UILabel>(l => l.text = text);
	}

	static GameObject Button(string name, GameObject parent, string function = null, GameObject target = null) {
		GameObject g = Go(name, parent);
		// The button shows its normal sprite at first; its image-button script swaps between the
		// three named sprites.
		UISprite s = g.Add<UISprite>(x => x.spriteName = "button");
		g.Add<UIImageButton>(b => {
			b.target = s;
			b.normalSprite = "button";
			b.hoverSprite = "button_hover";
			b.pressedSprite = "button_pressed";
		});
		// The collider is what lets pointer events reach the button.
		g.Add<BoxCollider>();
		// The message script is added only when a function name is given; Buttons passes none.
		if (function != null) {
			g.Add<UIButtonMessage>(m => {
				m.target = target;
				m.functionName = function;
			});
		}
		return g;
	}

	static List<GameObject> Buttons(GameObject parent, params string[] names) {
		// The buttons keep the order of the names, and none of them sends a message.
		return new List<GameObject>(Array.ConvertAll(names, n => Button(n, parent)));
	}

	/// <summary>A menu panel with its script, the state it answers to, a legend and, unless it is
	/// a root screen, a Back button that closes it.</summary>
	static T Menu<T>(string name, GameObject parent, States state, bool back = true) where T : BasePanel {
		// The panel comes from Panel's default, so every menu starts inactive. A Back button sends
		// OnClose to the panel itself.
		GameObject g = Panel(name, parent).gameObject;
		T p = g.Add<T>(x => x.MenuState = state);
		p.Legend = Go("Legend", g);
		if (back) {
			Button("Back", g, "OnClose", g);
		}
		return p;
	}

	static GameObject Trigger(string name, GameObject parent, float x, float y, string tag = null) {
		// Every trigger is a box collider set as a trigger; the tag is set only when one is given,
		// for the Death, Finish and Collectable triggers.
		GameObject g = Go(name, parent, x, y);
		g.Add<BoxCollider>(c => c.isTrigger = true);
		if (tag != null) {
			g.tag = tag;
		}
		return g;
	}

	static Material Mat(string name) {
		// Each call makes a new Diffuse material that has only a name, so two calls with the same
		// name give two separate materials.
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	static MeshRenderer Show(this GameObject g, params string[] materials) {
		// Adds one new material per name, in the order given; Show with no names gives a renderer
		// with no materials.
		return g.Add<MeshRenderer>(r => r.sharedMaterials = Array.ConvertAll(materials, Mat));
	}

	/// <summary>
	/// Each clip is 0.5 s long and added under its own name, nothing plays on its own, and the
	/// first name is the default clip, so at least one name must be passed.
	/// </summary>
	static Animation Anim(this GameObject g, params string[] clips) {
		return g.Add<Animation>(a => {
			a.playAutomatically = false;
			foreach (string c in clips) {
				a.AddClip(new AnimationClip(c, 0.5f), c);
			}
			a.clip = a[clips[0]].clip;
		});
	}

	static GameObject Prefab(string name) {
		// Go registers any parentless object as a root, so the template is taken back out before
		// Host turns it into a prefab.
		GameObject g = Go(name);
		s_roots.Remove(g);
		return Host.Prefab(g);
	}

	static Texture Tex(string name) {
		return new Texture { name = name };
	}

	static TextAsset Data(string file) {
		// The file is read from a Data folder next to the running program; File.ReadAllText throws
		// if the file is missing.
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	// ---- 0 Splash ----

	static void Splash() {
		GameObject root = Go("SplashRoot");
		root.Add<UIRoot>();
		// Of the splash panels, only the splash image and the content download panel start shown;
		// the loader panel starts hidden.
		GameObject sprite = Go("Splash", Panel("SplashPanel", root, true).gameObject);
		sprite.Add<UISprite>(s => s.spriteName = "splash");
		UIPanel loader = Panel("SplashLoader", root);
		UISlider bar = Go("ProgressBar", loader.gameObject).Add<UISlider>();
		UILabel text = Label("LoadingLevels", loader.gameObject);
		UIPanel download = Panel("ContentDownloadPanel", root, true);
		download.gameObject.Add<ContentDownloadPanel>(p => {
			p.buttons = Buttons(download.gameObject, "Skip", "Proceed");
			p.Legend = Go("Legend", download.gameObject);
		});
		Label("DownloadText", download.gameObject, "Download the level content now?");
		// The transition script sits on the splash sprite and is told to load MainMenu. The loader
		// panel, bar and label are handed to it.
		SplashTransition splash = sprite.Add<SplashTransition>(s => {
			s.sSceneToLoad = "MainMenu";
			s.SplashLoader = loader;
			s.ProgressBar = bar;
			s.LoadingLevels = text;
			s.ContentDownload = download;
		});
		// Device("android") is true only for a run started with that device name.
		if (Device("android")) {
			// The Android build checks for its expansion file before the splash shows.
			UIPanel large = Panel("LargeDownload", root);
			Label("LargeDownloadText", large.gameObject, "The game needs to download its content.");
			GameObject g = Go("Downloader", root);
			g.Add<GoogleDownloader>(d => {
				d.NoobGameObject = g.Add<NoobDownloader>(n => n.GooglePublicKey = "public-key");
				d.SplashScreenRoot = splash;
				d.LargeDownload = large.gameObject;
				d.ProgressBar = Go("DownloadProgress", large.gameObject).Add<UISlider>();
				d.Proceed = Button("Download", large.gameObject);
				d.Cancel = Button("Cancel", large.gameObject);
			});
		}
	}

	// ---- 1 MainMenu: the menu root, kept across levels by MenuSystemHandler ----

	static void MenuRoot() {
		// The Ouya object gets a prefab template of its own before the menu root is built.
		GameObject prefab = Prefab("OuyaGameObjectPrefab");
		prefab.Add<OuyaGameObject>();
		Go("Ouya").Add<Ouya>(o => o.OuyaGameObjectPrefab = prefab);

		GameObject root = Go("MenuRoot");
		root.Add<UIRoot>();
		MenuSystemHandler h = root.Add<MenuSystemHandler>();
		// Panels hang under one anchor, which the handler scales.
		GameObject anchor = Go("Anchor", Go("Camera", root));

		// The main and pause menus are root screens, so they have no Back button.
		MainMenuPanel main = Menu<MainMenuPanel>("MainMenuPanel", anchor, States.MAIN, false);
		GameObject g = main.gameObject;
		main.MenuItems = Buttons(g, "1PLAY", "2LEVELS", "3OPTIONS", "4AWARDS", "5STORE", "6EXIT");
		main.DevNotes = Label("DevNotes", g, "Demo: the first levels are free.").gameObject;
		Button("Community", g, "OpenURL").Add<ExitToSteam>();

		MainMenuPausePanel pause = Menu<MainMenuPausePanel>("MainMenuPausePanel", anchor, States.PAUSE, false);
		pause.MenuItems = Buttons(pause.gameObject, "1RESUME", "2RESTART", "3LEVELS", "4AWARDS", "5OPTIONS", "6EXIT");

		// LevelSelectPanel has ten level buttons, each with a lock icon and a number label, and
		// one texture for each of the forty levels.
		LevelSelectPanel levels = Menu<LevelSelectPanel>("LevelSelectPanel", anchor, States.LEVELSELECT);
		g = levels.gameObject;
		levels.LevelFile = Data("Levels.txt");
		levels.LevelElements = new List<LevelItem>();
		for (int i = 1; i <= 10; i++) {
			GameObject b = Button("LevelButton" + i, g);
			Go("LockIcon", b).Add<UISprite>(s => s.spriteName = "lock");
			Label("Number", b);
			levels.LevelElements.Add(new LevelItem { Button = b.GetComponent<UIImageButton>() });
		}
		levels.Chapters = Buttons(g, "Chapter1", "Chapter2", "Chapter3", "Chapter4");
		levels.LevelHeader = Label("LevelHeader", g);
		levels.LevelImage = Go("LevelImage", g).Add<UITexture>();
		levels.BestScore = Label("BestScore", g);
		levels.BestTime = Label("BestTime", g);
		levels.Collectable = Label("Collectable", g);
		levels.Deaths = Label("Deaths", g);
		levels.TotalDeaths = Label("TotalDeaths", g);
		levels.LevelTextures = new List<Texture>();
		for (int n = 1; n <= LevelCount; n++) {
			levels.LevelTextures.Add(Tex(LevelName(n)));
		}

		AwardsPanel awards = Menu<AwardsPanel>("AwardsPanel", anchor, States.AWARDS);
		g = awards.gameObject;
		awards.AwardsFile = Data("Awards.txt");
		awards.Grid = Go("Grid", g).Add<UIGrid>();
		awards.ScrollBar = Go("ScrollBar", g).Add<UIScrollBar>();
		awards.Awards = new List<GameObject>();
		// This makes 26 award entries named Award00 to Award25, all under the grid.
		for (int i = 0; i < 26; i++) {
			GameObject a = Go("Award" + i.ToString("00"), awards.Grid.gameObject);
			// AwardsPanel finds the parts by these names.
			Go("GraviIcon", a).Add<UISprite>();
			Go("BlackBox", a).Add<UISprite>(s => s.spriteName = "blackbox");
			Label("Title", a);
			Label("Desc", a);
			awards.Awards.Add(a);
		}

		OptionsPanel options = Menu<OptionsPanel>("OptionsPanel", anchor, States.OPTIONS);
		g = options.gameObject;
		options.TabButtons = Buttons(g, "AudioTab", "InputTab");
		options.AudioLabelPanel = Go("AudioLabels", g);
		Label("VolumeText", options.AudioLabelPanel, "Master / SFX / Music");
		options.AudioContolsPanel = Go("AudioControls", g);
		// Each slider is a child of AudioControls, and its thumb is a button. Slider changes go to
		// the options panel through the function name passed in.
		Func<string, string, UISlider> slider = (name, function) => {
			GameObject s = Go(name, options.AudioContolsPanel);
			Transform thumb = Button(name + "Thumb", s).transform;
			return s.Add<UISlider>(x => {
				x.thumb = thumb;
				x.eventReceiver = options.gameObject;
				x.functionName = function;
			});
		};
		options.MasterSlider = slider("MasterSlider", "OnMasterSliderChange");
		options.SFXSlider = slider("SFXSlider", "OnSFXSliderChange");
		options.MusicSlider = slider("MusicSlider", "OnMusicSliderChange");
		options.AudioTabInputElements = new List<GameObject> { options.MasterSlider.gameObject, options.SFXSlider.gameObject, options.MusicSlider.gameObject };
		Button("Apply", g, "ApplyVolumeSettings", g);
		options.InputPanel = Go("InputPanel", g);
		options.Controller = Label("ControllerHelp", options.InputPanel, "Left stick: move, right stick: aim, RT/LT: shoot, A: retract").gameObject;
		options.Desktop = Label("DesktopHelp", options.InputPanel, "A/D: move, mouse: aim, buttons: shoot, Space: retract").gameObject;
		options.Touch = Label("TouchHelp", options.InputPanel, "Left stick: move, right stick: aim and shoot").gameObject;

		StorePanel store = Menu<StorePanel>("StorePanel", anchor, States.STORE);
		store.BuyButton = Button("Buy", store.gameObject);
		Label("BuyLabel", store.BuyButton, "Buy");
		store.PanelText = Label("StoreText", store.gameObject, "Unlock all of the levels and awards.");
		// The disabled store panel answers to the same STORE state as the store panel;
		// StoreEnabled decides between them.
		StoreDisabledPanel noStore = Menu<StoreDisabledPanel>("StoreDisabledPanel", anchor, States.STORE);
		Label("StoreDisabledText", noStore.gameObject, "The store is not available here.");

		// LevelCompletePanel is not built with Menu, so it gets no MenuState, no Legend and no
		// Back button.
		g = Panel("LevelCompletePanel", anchor).gameObject;
		LevelCompletePanel complete = g.Add<LevelCompletePanel>();
		complete.OptionButtons = Buttons(g, "Retry", "LevelSelect", "Next");
		complete.LifeTimeDeathsAmount = Label("LifeTimeDeathsAmount", g);
		complete.BestScoreAmount = Label("BestScoreAmount", g);
		complete.TimeAmount = Label("TimeAmount", g);
		complete.DeathsAmount = Label("DeathsAmount", g);
		complete.Collectible = Label("Collectible", g);
		complete.StarsOn = new List<GameObject>();
		complete.StarsOff = new List<GameObject>();
		// Each of the four star slots has an on sprite and an off sprite, both as separate
		// objects.
		for (int i = 1; i <= 4; i++) {
			complete.StarsOn.Add(Go("StarOn" + i, g).Add<UISprite>(s => s.spriteName = "star_on").gameObject);
			complete.StarsOff.Add(Go("StarOff" + i, g).Add<UISprite>(s => s.spriteName = "star_off").gameObject);
		}
		complete.LegendJoystick = Label("LegendJoystick", g, "O: next  U: retry  Y: levels").gameObject;
		complete.LegendOther = Label("LegendOther", g, "Click a button").gameObject;

		UIPanel joystick = Panel("JoystickPanel", anchor);
		g = joystick.gameObject;
		g.Add<JoystickPanel>(j => {
			// Button 0 plays with the mouse (override on), button 1 with the controller.
			j.Buttons = Buttons(g, "Mouse", "Controller");
			j.RememberCheckBox = Go("Remember", g);
			j.RememberCheckBox.Add<UICheckbox>();
			j.RememberCheckBox.Add<BoxCollider>();
		});
		Label("JoystickText", g, "A controller is attached. Play with it or with the mouse?");

		g = Panel("EndGamePanel", anchor).gameObject;
		// The end panel sets its MenuState and Legend itself, and it has a Continue button instead
		// of Back.
		g.Add<GameOverPanel>(p => {
			p.MenuState = States.ENDGAME;
			p.Button = Button("Continue", g);
			p.Legend = Go("Legend", g);
		});
		Label("EndGameText", g, "You have finished every level.");

		// The load panel hangs from the root and not from the anchor, and like every panel it
		// starts hidden.
		UIPanel load = Panel("LoadPanel", root);
		h.LoadPanel = load;
		h.LoadTexture = Go("LoadPicture", load.gameObject).Add<UITexture>();
		h.LoadScreenTextures = new List<Texture> { Tex("Load1"), Tex("Load2"), Tex("Load3") };
		// The error label starts inactive, and the hide script is added to it.
		h.ErrorMessageLabel = Label("ErrorLabel", root, "The store could not be reached.", false);
		h.ErrorMessageLabel.gameObject.Add<HideErrorAfterSeconds>();

		// The console build sells the full game; elsewhere the store shows as disabled.
		h.StoreEnabled = Device("ouya");
		h.MainMenuPanel = main.GetComponent<UIPanel>();
		h.MainMenuPausePanel = pause.GetComponent<UIPanel>();
		h.LevelSelectPanel = levels.GetComponent<UIPanel>();
		h.AwardsPanel = awards.GetComponent<UIPanel>();
		h.OptionsMenuPanel = options.GetComponent<UIPanel>();
		h.StorePanel = store.GetComponent<UIPanel>();
		h.StoreDisabledPanel = noStore.GetComponent<UIPanel>();
		h.LevelCompletePanel = complete.GetComponent<UIPanel>();
		h.JoystickDetectedPanel = joystick;
		// By this point g holds the EndGamePanel object, because g was reused for each panel
		// above.
		h.EndGamePanel = g.GetComponent<UIPanel>();
	}

	// ---- 42 the analytics example game ----

	static void GAExampleGame() {
		GameObject manager = Go("GA_Manager");
		manager.Add<GA_ExampleManager>();
		manager.Add<GA_ExampleHighScore>();
		// The camera is found by its MainCamera tag; the other objects sit on a vertical line,
		// with the paddle at y = -4, the ball at 4 and the floor at -6.
		Go("Main Camera", null, 0, 0).Add<Camera>().tag = "MainCamera";
		GameObject paddle = Go("Paddle", null, 0, -4);
		paddle.Add<Rigidbody>(r => r.useGravity = false);
		paddle.Add<BoxCollider>();
		paddle.Add<GA_ExampleController>(c => c.Speed = 5);
		GameObject ball = Go("Ball", null, 0, 4);
		ball.Add<Rigidbody>();
		ball.Add<SphereCollider>();
		ball.Add<GA_ExampleBall>(b => b.Speed = 2);
		GameObject floor = Go("Floor", null, 0, -6);
		floor.Show("floor");
		floor.Add<BoxCollider>();
		floor.Add<GA_ExampleFloor>();
		// The light is given the ball as its Player.
		Go("BallLight").Add<GA_ExampleMoveWithPlayer>(m => m.Player = ball);
	}
}
