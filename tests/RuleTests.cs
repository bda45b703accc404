using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: stars, score, stick, chapters and locks, awards, the
/// unpaid store, the volume cap and the data files.</summary>
public class RuleTests : Fixture {

	// Level N is scene N+1; each part of the score is 0..1000: time (-3 a second), deaths (-200
	// each), shots (-5 each), the collectable; finishing adds 5000. Stars by level group:
	// A (1-6, 8, ...) 8900/7900/6900, B (7, 9-11, ...) 8750/7750/6750, C (18, 20, 30, 35) 8500/7500/6500.
	[Theory]
	[InlineData("Level05", 1, 0, 0, 4)]
	[InlineData("Level05", 0, 0, 0, 3)]
	[InlineData("Level05", 1, 1, 0, 3)]
	[InlineData("Level05", 0, 1, 0, 2)]
	[InlineData("Level05", 0, 5, 18, 1)]
	[InlineData("Level07", 1, 1, 0, 4)]
	[InlineData("Level07", 0, 1, 0, 3)]
	[InlineData("Level18", 1, 2, 0, 4)]
	[InlineData("Level18", 0, 2, 0, 3)]
	public void Stars_ByScoreAndLevelGroup(string level, int collectable, int deaths, int shots, int stars) {
		Start(level);
		Run(collectable > 0 ? "enter Collectable" : "", "mouse 1280 360");
		for (int i = 0; i < deaths; i++) {
			Run("enter Death", "wait 1.1");
		}
		for (int i = 0; i < shots; i++) {
			Run("key Mouse0", "enter Core PieceInfluence");
		}
		Run("enter Finish", "wait 0.05");
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(i <= stars, Find("StarOn" + i) != null);
			Assert.Equal(i > stars, Find("StarOff" + i) != null);
		}
	}

	// GetScore as the HUD shows it.
	[Theory]
	[InlineData("", 3000)]
	[InlineData("enter Collectable", 4000)]
	[InlineData("mouse 1280 360;key Mouse0;enter Core PieceInfluence;key Mouse0", 2990)]
	[InlineData("enter Death;wait 1.1", 2797)]
	[InlineData("enter Collectable;enter Finish", 9000)]
	public void Score_Formula(string lines, int score) {
		Start("Level02");
		Assert.Contains("label LevelScore: Score: " + score, Run(lines, "wait 0.05", "show"));
	}

	// The left stick as a D-pad: past 0.25 on an axis (exclusive), vertical before horizontal,
	// one press per push however long it is held.
	[Theory]
	[InlineData("pad DPAD_DOWN", 0, 0.5f, "1PLAY")]
	[InlineData("pad DPAD_DOWN", 0, -0.5f, "3OPTIONS")]
	[InlineData("pad DPAD_DOWN", 0.2f, -0.25f, "2LEVELS")]
	[InlineData("pad DPAD_DOWN", 0.2f, 0.26f, "1PLAY")]
	[InlineData("pad DPAD_DOWN", 0.6f, -0.4f, "3OPTIONS")]
	[InlineData("click 2LEVELS", 0.5f, 0.1f, "LevelButton2")]
	[InlineData("click 2LEVELS", 0.25f, 0, "")]
	public void Stick_DeadZoneAndDirection(string open, float x, float y, string highlighted) {
		Start("MainMenu");
		string s = Run(open, "axis LX " + x, "axis LY " + y, "wait 0.2", "show");
		Assert.Equal(highlighted, string.Join(",", s.Split('\n').Where(l => l.StartsWith("highlighted ")).Select(l => l.Substring(12))));
	}

	// Ten levels a chapter, four chapters: RB/LB page and stop at the ends; a chapter button jumps.
	[Theory]
	[InlineData("pad RB", "11")]
	[InlineData("pad RB;pad RB;pad RB;pad RB", "31")]
	[InlineData("pad RB;pad LB;pad LB", "1")]
	[InlineData("click Chapter3", "21")]
	public void Chapters_Paging(string lines, string first) {
		Start("MainMenu");
		Run("click 2LEVELS", lines);
		Assert.Equal(first, Find("LevelButton1").GetComponentInChildren<UILabel>().text);
		Assert.Equal((int.Parse(first) + 9).ToString(), Find("LevelButton10").GetComponentInChildren<UILabel>().text);
	}

	// Locks: the level file's default (only level 1 open) unless a saved key says otherwise; a
	// locked level does not load.
	[Fact]
	public void Chapters_Locks() {
		Start("MainMenu");
		PlayerPrefs.SetInt("Level_1_locked", 0);
		PlayerPrefs.SetInt("Level_5_locked", 1);
		PlayerPrefs.SetInt("Level_12_locked", 1);
		Run("click 2LEVELS");
		Func<string, bool> locked = b => Find(b).transform.Find("LockIcon").gameObject.activeSelf;
		Assert.True(locked("LevelButton1"));
		Assert.True(locked("LevelButton2"));
		Assert.False(locked("LevelButton5"));
		Run("click LevelButton1", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run("pad RB");
		Assert.False(locked("LevelButton2"));
		Assert.True(locked("LevelButton3"));
		Run("click LevelButton2", "wait 0.1");
		Assert.Equal("Level12", Application.loadedLevelName);
	}

	// The awards granted on finishing a level (exactly these), with the custom triggers for
	// A18, A23 and A24 (its three paths over several runs).
	[Theory]
	[InlineData("Level01", "", "", "")]
	[InlineData("Level02", "", "", "9")]
	[InlineData("Level02", "CoinScore=19", "enter Collectable", "0,6,9")]
	[InlineData("Level02", "CoinScore=39", "enter Collectable", "0,6,7,9")]
	[InlineData("Level03", "Level03LifetimeDeathCount=99", "enter Death;wait 1.1", "8")]
	[InlineData("Level03", "", "enter AwardA18", "9,18")]
	[InlineData("Level05", "", "", "9,16")]
	[InlineData("Level10", "", "enter Collectable", "0,1,9,12,19")]
	[InlineData("Level10", "", "enter Death;wait 1.1", "1")]
	[InlineData("Level11", "", "enter Collectable", "0,9,20")]
	[InlineData("Level18", "", "mouse 1280 360;key Mouse0;enter Core PieceInfluence;key Mouse0", "9,21,22,23")]
	[InlineData("Level18", "", "enter AwardA23;mouse 1280 360;key Mouse0;enter Core PieceInfluence;key Mouse0;enter Core PieceInfluence;key Mouse0;key Space", "9")]
	[InlineData("Level20", "", "", "2,9,13")]
	[InlineData("Level22", "", "enter AwardA24Down;enter Finish;wait 0.05;click Retry;wait 0.1;enter AwardA24Middle", "9")]
	[InlineData("Level22", "", "enter AwardA24Down;enter Finish;wait 0.05;click Retry;wait 0.1;enter AwardA24Middle;enter Finish;wait 0.05;click Retry;wait 0.1;enter AwardA24Up", "9,24")]
	[InlineData("Level23", "", "", "9,25")]
	[InlineData("Level23", "", "mouse 1280 360;key Mouse0", "9")]
	[InlineData("Level30", "", "", "3,9,14")]
	[InlineData("Level40", "", "", "4,9,15")]
	public void Awards_OnWinning(string level, string saved, string lines, string awards) {
		Start(level);
		if (saved != "") {
			PlayerPrefs.SetInt(saved.Split('=')[0], int.Parse(saved.Split('=')[1]));
		}
		Run(lines, "enter Finish", "wait 0.05");
		Assert.Equal(awards, string.Join(",", Enumerable.Range(0, 26).Where(i => PlayerPrefs.HasKey("Awards_" + i + "_Key"))));
	}

	// The console's receipt check finds no receipt of the game: the demo stays a demo.
	[Theory]
	[InlineData(null)]
	[InlineData("another_product")]
	public void Store_ReceiptCheckFindsNothing(string receipt) {
		if (receipt != null) {
			OuyaSDK.AddTestReceipt(receipt);
		}
		Start("MainMenu", "ouya");
		string s = Run("wait 0.1", "show");
		Assert.Equal(MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_NOT_FOUND, MenuSystemHandler.PurchaseState);
		Assert.Contains("label DevNotes: Demo", s);
		Assert.DoesNotContain("ErrorLabel", s);
		Assert.False(PlayerPrefs.HasKey("FULL_GAME_UNLOCKED"));
	}

	// A receipt check that gets no answer times out after 5 s and shows the error label.
	[Fact]
	public void Store_ReceiptCheckTimesOut() {
		Start("MainMenu", "ouya");
		OuyaSDK.unregisterGetReceiptsListener(MenuSystemHandler.Singleton);
		Assert.DoesNotContain("ErrorLabel", Run("wait 4.5", "show"));
		Assert.Contains("label ErrorLabel: The store could not be reached.", Run("wait 1", "show"));
		Assert.Equal(MenuSystemHandler.PurchaseStates.IDLE_RECEIPT_TIMEOUT, MenuSystemHandler.PurchaseState);
	}

	// A purchase answered unpaid: the buy button comes back with the error label, which hides
	// itself after 10 s.
	[Fact]
	public void Store_PurchaseFails() {
		Start("MainMenu", "ouya");
		Run("wait 0.1", "click 5STORE", "click Buy");
		Assert.Null(Find("Buy"));
		string s = Run("wait 0.1", "show");
		Assert.NotNull(Find("Buy"));
		Assert.Contains("label ErrorLabel: There was an error during purchase", s);
		Assert.False(PlayerPrefs.HasKey("FULL_GAME_UNLOCKED"));
		Assert.DoesNotContain("ErrorLabel", Run("wait 10", "show"));
	}

	// On the console the demo opens the store after a level from level 10 on, instead of the
	// complete panel.
	[Theory]
	[InlineData("Level09", "LevelCompletePanel")]
	[InlineData("Level10", "StorePanel")]
	public void Store_DemoOpensStoreAfterLevel(string level, string panel) {
		Start(level, "ouya");
		string s = Run("wait 0.1", "enter Finish", "wait 0.05", "show");
		Assert.Contains("panel " + panel, s);
		Assert.Equal(1, s.Split("panel ").Length - 1);
	}

	// Music and SFX never go above the master volume, by the master or by their own slider; below
	// it, their own slider sets them.
	[Fact]
	public void Volume_CappedByMaster() {
		Start("MainMenu");
		Run("click 3OPTIONS", "pad DPAD_LEFT", "pad DPAD_LEFT", "pad DPAD_LEFT");
		Func<string, float> slider = n => Find(n).GetComponent<UISlider>().sliderValue;
		Assert.Equal(0.7f, slider("MasterSlider"), 3);
		Assert.Equal(0.7f, slider("SFXSlider"), 3);
		Assert.Equal(0.7f, slider("MusicSlider"), 3);
		Run("pad DPAD_DOWN", "pad DPAD_RIGHT", "pad DPAD_DOWN", "pad DPAD_RIGHT");
		Assert.Equal(0.7f, slider("SFXSlider"), 3);
		Assert.Equal(0.7f, slider("MusicSlider"), 3);
		Run("pad DPAD_LEFT", "pad DPAD_UP", "pad DPAD_UP", "pad DPAD_RIGHT", "click Apply");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("Audio_Master"), 3);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("Audio_SFX"), 3);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("Audio_Music"), 3);
	}

	// The shipped data files decrypt to their JSON, by bytes and by their Base64 text; garbage
	// gives null (bytes) or an empty string (text).
	[Theory]
	[InlineData("Levels.txt", "\"LevelElements\"")]
	[InlineData("Awards.txt", "\"AwardElements\"")]
	public void Decrypt_DataFiles(string file, string key) {
		byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", file));
		string json = Encoding.ASCII.GetString(CompressionManager.Decrypt(data));
		Assert.StartsWith("{", json);
		Assert.Contains(key, json);
		Assert.Equal(json, CompressionManager.Decrypt(Convert.ToBase64String(data)));
	}

	[Fact]
	public void Decrypt_Garbage() {
		Assert.Null(CompressionManager.Decrypt((byte[])null));
		Assert.Null(CompressionManager.Decrypt(new byte[0]));
		Assert.Null(CompressionManager.Decrypt(Encoding.ASCII.GetBytes("not compressed")));
		Assert.Equal("", CompressionManager.Decrypt((string)null));
		Assert.Equal("", CompressionManager.Decrypt(""));
	}
}
