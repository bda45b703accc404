using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>From the splash through the menu screens to a level's loading.</summary>
public class MenuTests : Fixture {

	// The splash fades to the menu scene; the largest resolution is kept on a first run,
	// the saved one on a later run; Escape quits.
	[Fact]
	public void Boot_SplashFadesToMenuAtSavedOrLargestResolution() {
		Start();
		Assert.Equal(1080, PlayerPrefs.GetInt("ScreenHeight"));
		Assert.Contains("panel SplashPanel", Run("wait 2.5", "show"));
		Assert.Contains("scene MainMenu", Run("wait 1.1", "show"));

		PlayerPrefs.SetInt("ScreenWidth", 1280);
		PlayerPrefs.SetInt("ScreenHeight", 720);
		PlayerPrefs.Save();
		Start();
		Assert.Equal(720, Screen.height);
		// Escape (the Android back key) quits at any point of the splash.
		Assert.Contains("quit requested", Run("wait 0.5", "key Escape"));
	}

	// The download prompt shown on the splash: skip goes straight to the menu, proceed
	// fetches the content first; that fails here (no network), so it is not kept as downloaded.
	[Theory]
	[InlineData("Skip", 2)]
	[InlineData("Proceed", 2)]
	public void Boot_DownloadPromptLeadsToMenu(string button, int downloaded) {
		Start();
		Assert.Contains("label DownloadText", Run("show"));
		Assert.Contains("scene MainMenu", Run("click " + button, "wait 0.1", "show"));
		Assert.Equal(downloaded, PlayerPrefs.GetInt("ContentDownloaded"));
	}

	// On Android the splash waits for the expansion file; without it the download prompt
	// shows and starts the download.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Boot_AndroidChecksExpansionFile(bool present) {
		string dir = Directory.CreateTempSubdirectory().FullName;
		if (present) {
			File.WriteAllText(Path.Combine(dir, "main.1.game.obb"), "");
		}
		Environment.SetEnvironmentVariable("EXPANSION_FILE_PATH", dir);
		Start(null, "android");
		Assert.Equal(present, Find("Splash") != null);
		Assert.Equal(!present, Find("LargeDownload") != null);
		if (!present) {
			Run("click Download");
			Assert.True(NoobSDK.DownloadStarted);
			Assert.Null(Find("LargeDownload"));
		}
		Directory.Delete(dir, true);
	}

	// D-pad and pointer move the highlight and open each screen, a hidden button loses its
	// highlight; Exit quits.
	[Fact]
	public void MainMenu_NavigatesToEachScreenAndExits() {
		Start("MainMenu");
		Assert.Contains("highlighted 1PLAY", Run("show"));
		Assert.Contains("highlighted 2LEVELS", Run("pad DPAD_DOWN", "show"));
		Assert.Contains("panel LevelSelectPanel", Run("pad O", "show"));
		string s = Run("pad A", "show");
		Assert.Contains("panel MainMenuPanel", s);
		Assert.DoesNotContain("highlighted 2LEVELS", s);
		Assert.Contains("panel OptionsPanel", Run("hover 3OPTIONS", "pad O", "show"));
		Run("click Back");
		Assert.Contains("panel AwardsPanel", Run("click 4AWARDS", "show"));
		Run("click Back");
		Assert.Contains("panel StoreDisabledPanel", Run("click 5STORE", "show"));
		Run("click Back");
		Assert.DoesNotContain("quit requested", Run("click 6EXIT", "wait 1"));
		Assert.Contains("quit requested", Run("wait 0.6"));
	}

	// Play goes on from the saved current level, or starts level 1.
	[Theory]
	[InlineData(0, "Level01")]
	[InlineData(6, "Level05")]
	public void MainMenu_PlayLoadsSavedOrFirstLevel(int current, string level) {
		Start("MainMenu");
		if (current > 0) {
			PlayerPrefs.SetInt("CurrentLevel", current);
		}
		Run("click 1PLAY", "wait 0.1");
		Assert.Equal(level, Application.loadedLevelName);
	}

	// With a controller attached the prompt asks controller or mouse; a ticked choice is
	// kept for the next run, which then goes straight to the menu.
	[Fact]
	public void JoystickPrompt_RemembersTickedChoice() {
		Start();
		Assert.Contains("panel JoystickPanel", Run("joystick Pad", "click Skip", "wait 0.1", "show"));
		Assert.Contains("panel MainMenuPanel", Run("click Remember", "click Mouse", "show"));
		Assert.True(MenuSystemHandler.OverrideJoystick);
		PlayerPrefs.Save();

		MenuSystemHandler.OverrideJoystick = false;
		Start();
		Assert.Contains("panel MainMenuPanel", Run("joystick Pad", "click Skip", "wait 0.1", "show"));
		Assert.True(MenuSystemHandler.OverrideJoystick);
	}

	// The hovered level shows its saved bests (the higher score is kept); a locked level
	// does not load, an unlocked one does.
	[Fact]
	public void LevelSelect_ShowsBestsAndLoadsUnlockedLevel() {
		Start("Level01");
		Run("enter Collectable;enter Finish;wait 0.05;click Retry;wait 0.1;enter Finish;wait 0.05");
		string s = Run("click LevelSelect", "hover LevelButton1", "show");
		Assert.Contains("label LevelHeader: Level 1", s);
		Assert.Contains("label BestScore: 9000", s);
		Assert.Contains("label BestTime: 00:00:00", s);
		Assert.Contains("label Collectable: Found", s);
		Assert.Contains("label Deaths: 0", s);
		Assert.Equal("Level01", Find("LevelImage").GetComponent<UITexture>().mainTexture.name);
		Run("click LevelButton3", "wait 0.1");
		Assert.NotNull(Find("LevelSelectPanel"));
		Run("click LevelButton2", "wait 0.1");
		Assert.Equal("Level02", Application.loadedLevelName);
	}

	// The 26 awards from the file, earned ones uncovered, the D-pad scrolls.
	[Fact]
	public void Awards_ShowsEarnedAwardsAndScrolls() {
		Start("MainMenu");
		PlayerPrefs.SetInt("Awards_9_Key", 1);
		string s = Run("click 4AWARDS", "show");
		Assert.Equal(26, s.Split("label Title:").Length - 1);
		Assert.Contains("label Title: Flawless", s);
		Assert.False(Find("Award09").transform.Find("BlackBox").gameObject.activeSelf);
		Assert.True(Find("Award08").transform.Find("BlackBox").gameObject.activeSelf);
		UIScrollBar bar = Find("ScrollBar").GetComponent<UIScrollBar>();
		Run("pad DPAD_DOWN", "pad DPAD_DOWN", "pad DPAD_UP");
		Assert.Equal(0.1f, bar.scrollValue, 3);
	}

	// A volume set with the D-pad is saved on apply and reaches the sound; the input tab
	// explains this device.
	[Theory]
	[InlineData(null, "DesktopHelp")]
	[InlineData("ouya", "ControllerHelp")]
	[InlineData("android", "TouchHelp")]
	public void Options_SavesVolumeAndShowsInputForDevice(string device, string help) {
		Start("MainMenu", device);
		Run("click 3OPTIONS", "pad DPAD_DOWN", "pad DPAD_LEFT", "pad DPAD_LEFT", "click Apply");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("Audio_SFX"), 3);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Audio_Music"), 3);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Audio_Master"), 3);
		string s = Run("click InputTab", "show");
		Assert.Contains("label " + help, s);
		Assert.Equal(1, s.Split("Help:").Length - 1);
		Assert.DoesNotContain("highlighted SFXSliderThumb", Run("click AudioTab", "show"));
		// The next run starts from the saved volumes (saved as quitting does); a level plays them and
		// each change: master 0.9 caps music, SFX keeps its saved 0.8.
		PlayerPrefs.Save();
		Start("Level01", device);
		AudioSource core = Find("Core").GetComponent<AudioSource>();
		Assert.Equal(0.8f, core.volume, 3);
		Run("key Escape", "click 5OPTIONS", "pad DPAD_LEFT");
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Assert.Equal(0.9f, Camera.main.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(0.8f, core.volume, 3);
	}

	// The store screen: disabled off the console, the store on it (its answers: RuleTests).
	[Theory]
	[InlineData(null, "StoreDisabledPanel")]
	[InlineData("ouya", "StorePanel")]
	public void Store_OpensForDevice(string device, string panel) {
		Start("MainMenu", device);
		Assert.Contains("panel " + panel, Run("click 5STORE", "show"));
	}

	// The load screen with a random picture shows while the level loads, then goes.
	[Fact]
	public void Loading_ShowsPictureUntilLevelIsLoaded() {
		Start("MainMenu");
		string s = Run("click 2LEVELS", "click LevelButton1", "show");
		Assert.Contains("panel LoadPanel", s);
		Assert.StartsWith("Load", Find("LoadPicture").GetComponent<UITexture>().mainTexture.name);
		s = Run("wait 0.2", "show");
		Assert.Contains("scene Level01", s);
		Assert.DoesNotContain("LoadPanel", s);
	}

	// The community button opens the community page.
	[Fact]
	public void Community_OpensPage() {
		Start("MainMenu");
		Assert.Contains("opened URL http", Run("click Community"));
		Assert.Contains("sharedfiles", Host.LastOpenedURL);
	}
}
