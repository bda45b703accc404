using System;
using UnityEngine;
using Xunit;

/// <summary>Playing a level, its menus, mechanics, tutorials, boss, HUD and helpers;
/// the analytics example game.</summary>
public class LevelTests : Fixture {

	static PlayerMatter Blob(string name = "MainBlob") {
		GameObject g = Find(name);
		return g ? g.GetComponent<PlayerMatter>() : null;
	}

	// Move, aim with the mouse, a large shot, retract, a small shot, zoom and mute.
	[Fact]
	public void Play_MoveShootRetractZoomMute() {
		Start("Level01");
		Assert.Equal(new Vector3(0, 2, 0), Blob().transform.position);
		Run("axis Horizontal 1", "wait 0.2", "axis Horizontal 0");
		Assert.True(Blob().transform.position.x > 1);
		Run("mouse 1280 360", "key Mouse0", "wait 0.05");
		Assert.Equal(1f, Blob().GetSize());
		Assert.Equal(3f, Blob("SubMatter").GetSize());
		Assert.True(Blob("SubMatter").rigidbody.velocity.x > 0);
		Run("key Space", "wait 0.3");
		Assert.Equal(4f, Blob().GetSize());
		Assert.Null(Blob("SubMatter"));
		Run("key Mouse1");
		Assert.Equal(3f, Blob().GetSize());
		Assert.Equal(1f, Blob("SubMatter").GetSize());
		float z = Camera.main.transform.localPosition.z;
		Run("axis Mouse ScrollWheel 1", "wait 0.1", "axis Mouse ScrollWheel 0");
		Assert.True(Camera.main.transform.localPosition.z > z);
		Run("key X");
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		Assert.Equal(0, PlayerPrefs.GetInt("Mute"));
	}

	// Aiming with a controller's right stick, the large shot on RT.
	[Fact]
	public void Play_ControllerAimsAndShoots() {
		Start("MainMenu");
		Run("joystick Pad", "click 1PLAY", "wait 0.1", "axis RX -1", "wait 0.05", "pad RT", "wait 0.05");
		Assert.Equal(3f, Blob("SubMatter").GetSize());
		Assert.True(Blob("SubMatter").rigidbody.velocity.x < 0);
	}

	// A piece in the core's influence: near, it recombines; far and smaller, stuck to a
	// body, it draws that body in until absorbed; far and bigger, it pulls the blob.
	[Fact]
	public void Play_PieceInfluenceRecombinesAbsorbsOrPulls() {
		Start("Level01");
		Run("mouse 1280 360", "key Mouse0", "enter Core PieceInfluence", "wait 0.05");
		Assert.Equal(4f, Blob().GetSize());
		Run("key Mouse1", "wait 0.2", "hit BossPlatform SubMatter", "enter Core PieceInfluence");
		Assert.Same(Find("BossPlatform").transform, Blob("SubMatter").transform.parent);
		Assert.True(Find("BossPlatform").rigidbody.velocity.x < 0);
		Run("wait 0.2");
		Assert.Equal(4f, Blob().GetSize());
		Run("key Mouse0", "wait 0.3", "enter Core PieceInfluence", "wait 0.1");
		Assert.True(Blob().rigidbody.velocity.x > 0);
	}

	// Death hides the blob and respawns it at the last checkpoint; the HUD counts deaths
	// and collectables, and a found collectable stays found.
	[Fact]
	public void Play_DeathRespawnsAtCheckpoint() {
		Start("Level01");
		Run("enter Checkpoint1", "enter Collectable", "enter Death");
		Assert.Null(Blob());
		string s = Run("wait 1.2", "show");
		Assert.Equal(new Vector3(40, 0, 0), Blob().transform.position);
		Assert.Equal(4f, Blob().GetSize());
		Assert.Contains("label DeathCount: Deaths: 1", s);
		Assert.Contains("label Collectibles: Collectables: 1", s);
		Assert.Null(Find("Collectable"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level01LifetimeDeathCount"));
	}

	// The pause menu stops time and reaches every screen; resume and restart play on.
	[Fact]
	public void Pause_ResumesRestartsAndOpensScreens() {
		Start("Level03");
		Assert.Contains("panel MainMenuPausePanel", Run("key Escape", "show"));
		Assert.Equal(0, Time.timeScale);
		foreach (string[] b in new[] { new[] { "3LEVELS", "LevelSelectPanel" }, new[] { "4AWARDS", "AwardsPanel" }, new[] { "5OPTIONS", "OptionsPanel" } }) {
			Assert.Contains("panel " + b[1], Run("click " + b[0], "show"));
			Assert.Contains("panel MainMenuPausePanel", Run("click Back", "show"));
		}
		Assert.DoesNotContain("panel", Run("click 1RESUME", "show"));
		Assert.Equal(1, Time.timeScale);
		GameLogic first = GameLogic.Singleton;
		Run("key Escape", "click 2RESTART", "wait 0.1");
		Assert.Equal("Level03", Application.loadedLevelName);
		Assert.NotSame(first, GameLogic.Singleton);
		Assert.Contains("quit requested", Run("key Escape", "click 6EXIT", "wait 1.6"));
	}

	// The complete panel's stats and stars; the next level is unlocked; retry and next.
	[Fact]
	public void LevelComplete_ShowsStatsUnlocksNextAndGoesOn() {
		Start("Level01");
		string s = Run("enter Finish", "wait 0.05", "show");
		Assert.Contains("panel LevelCompletePanel", s);
		Assert.Contains("label BestScoreAmount: 8000", s);
		Assert.Contains("label TimeAmount: 00:00:00", s);
		Assert.Contains("label DeathsAmount: 0", s);
		Assert.Contains("label Collectible: Not Found", s);
		Assert.NotNull(Find("StarOn3"));
		Assert.Null(Find("StarOn4"));
		Assert.NotNull(Find("StarOff4"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level_2_locked"));
		s = Run("click Retry", "wait 0.1", "show");
		Assert.Contains("scene Level01", s);
		Assert.DoesNotContain("LevelCompletePanel", s);
		Run("enter Finish", "wait 0.05", "click Next", "wait 0.1");
		Assert.Equal("Level02", Application.loadedLevelName);
	}

	// Finishing the last level shows the end panel, which leads back to the menu; a menu
	// opened over it hides it.
	[Fact]
	public void EndOfGame_ReturnsToMenu() {
		Start("Level40");
		Assert.Contains("panel EndGamePanel", Run("enter Finish", "wait 0.05", "show"));
		string s = Run("click Continue", "wait 0.1", "show");
		Assert.Contains("scene MainMenu", s);
		Assert.Contains("panel MainMenuPanel", s);
		Start("Level40");
		Assert.DoesNotContain("panel EndGamePanel", Run("enter Finish", "wait 0.05", "key Escape", "show"));
	}

	// Switches deactivate and swap their fields, a swap of two fields reverts each once on
	// a respawn before its checkpoint; gravity fields push the blob.
	[Fact]
	public void Mechanics_SwitchesAndGravityFields() {
		Start("Level01");
		Gravity flip = Find("GravityFlip").GetComponent<Gravity>();
		Gravity down = Find("GravityDown").GetComponent<Gravity>();
		Find("SwitchSwap").GetComponent<MultiSwitch>().Targets.Add(down.gameObject);
		Run("enter SwitchDeactivate", "enter SwitchSwap");
		Assert.Null(Find("GravityDown"));
		Assert.Equal(-500f, flip.Amount);
		Assert.False(Find("GravityFlip").transform.Find("ptcl_red_up").gameObject.activeSelf);
		Assert.Equal(new[] { "swap_panel", "swap_trim" }, Array.ConvertAll(Find("GravityFlip").transform.Find("mesh_panel").renderer.sharedMaterials, m => m.name));
		Run("enter SwitchActivate", "enter GravityUp", "wait 0.1");
		Assert.True(Blob().rigidbody.velocity.y > 0);
		Run("exit GravityUp", "enter Death", "wait 1.2");
		Assert.Equal(500f, flip.Amount);
		Assert.Equal(-500f, down.Amount);
		Assert.True(Find("GravityFlip").transform.Find("ptcl_red_up").gameObject.activeSelf);
		Assert.Null(Find("GravityDown"));
	}

	// Timed things: an activate switch turns its field on, off after its seconds and on
	// again; the emitter and the burner start off and come on after their off time.
	[Fact]
	public void Mechanics_TimedSwitchEmitterAndBurner() {
		Start("Level01");
		Assert.Null(Find("GravityUp"));
		Run("enter SwitchActivate", "wait 0.5");
		Assert.NotNull(Find("GravityUp"));
		Assert.Null(Find("TeslaBeam"));
		Assert.Null(Find("BurnerFlame"));
		Assert.InRange(Find("TeslaBattery").GetComponent<UISlider>().sliderValue, 0.05f, 0.5f);
		Run("wait 2.2");
		Assert.NotNull(Find("TeslaBeam"));
		Assert.Equal(1f, Find("TeslaBattery").GetComponent<UISlider>().sliderValue);
		Assert.NotNull(Find("BurnerFlame"));
		Run("wait 0.5");
		Assert.Null(Find("GravityUp"));
		Run("enter SwitchActivate");
		Assert.NotNull(Find("GravityUp"));
	}

	// Neutralizers, the grate split, reverse polarity, non-stick, bounds, rotating props
	// (also after being re-enabled), animated props (an empty slot in the list is passed over),
	// the camera move, the material swap and collision sounds.
	[Fact]
	public void Mechanics_HazardsAndProps() {
		Start("Level01");
		Run("enter Neutralizer", "enter GravityNeutralizer");
		Assert.Null(Find("NeutralizeTarget").collider);
		Assert.Equal(0.25f, Find("NeutralizeTarget").renderer.sharedMaterial.color.a);
		Assert.Null(Find("GravityDown").collider);
		Assert.Null(Find("ptcl_blue_down"));
		Run("hit Grate", "wait 0.05");
		Assert.Equal(3f, Blob("SubMatter").GetSize());
		Assert.True(Blob("SubMatter").rigidbody.velocity.y > 0);
		Assert.True(Blob().rigidbody.velocity.y > 0);
		Run("enter ReversePolarity SubMatter", "wait 0.3");
		Assert.True(Blob("SubMatter").GetMatterState(PlayerMatter.MatterState.reversePolarity));
		float x = Blob("SubMatter").transform.position.x;
		Run("hit NonStick SubMatter", "wait 0.2");
		Assert.True(Blob("SubMatter").GetMatterState(PlayerMatter.MatterState.reverseMitosis));
		Assert.True(Blob("SubMatter").transform.position.x < x);
		Assert.Equal(199.5f, Find("BoundedBox").transform.position.x);
		Assert.NotEqual(Quaternion.identity, Find("RotatingProp").transform.rotation);
		RotateObject rotate = Find("RotatingProp").GetComponent<RotateObject>();
		rotate.enabled = false;
		rotate.enabled = true;
		Quaternion turned = rotate.transform.rotation;
		Find("AnimationTrigger").GetComponent<TriggerDelayedAnimationList>().Animations.Add(null);
		Run("enter AnimationTrigger", "enter MaterialSwap", "enter CameraTrigger", "hit SoundWall", "wait 0.1");
		Assert.NotEqual(turned, rotate.transform.rotation);
		Assert.True(Find("AnimatedProp").animation.isPlaying);
		Assert.Equal("after", Find("SwapTarget").renderer.sharedMaterial.name);
		Assert.NotEqual(0f, Camera.main.transform.position.x);
		Assert.Equal("bump", Find("Core").GetComponent<AudioSource>().lastOneShot.name);
		Run("wait 2", "enter AnimationTrigger", "wait 0.05");
		Assert.True(Find("AnimatedProp").animation.isPlaying);
	}

	// The hint for the device in use shows in its zone.
	[Theory]
	[InlineData(null, false, "HintMouse")]
	[InlineData(null, true, "HintJoystick")]
	[InlineData("android", false, "HintTouch")]
	public void Tutorials_HintForDevice(string device, bool joystick, string hint) {
		Start("MainMenu", device);
		Run(joystick ? "joystick Pad" : "", "click 1PLAY", "wait 0.1");
		Assert.Equal(device == null, Find("NonTouchHint") != null);
		Assert.Contains("label " + hint + ":", Run("enter TutorialHint", "show"));
		Assert.DoesNotContain("label " + hint + ":", Run("exit TutorialHint", "show"));
	}

	// The aim tutorial: shots hide its targets; once all are hit, the move hint follows.
	[Fact]
	public void Tutorials_AimAndShoot() {
		Start("Level01");
		Run("enter TutorialAim");
		Assert.NotNull(Find("AimHint"));
		Run("enter ShootPoint1");
		Assert.NotNull(Find("ShootPoint1"));
		Run("mouse 1280 360", "key Mouse1", "enter ShootPoint1 SubMatter");
		Assert.Null(Find("ShootPoint1"));
		Assert.NotNull(Find("AimHint"));
		Run("wait 0.11", "key Mouse1", "enter ShootPoint2 SubMatter", "wait 0.05");
		Assert.Null(Find("AimHint"));
		Assert.NotNull(Find("MoveHint"));
		Assert.NotNull(Find("MoveMarker"));
	}

	// The boss core follows its blob and eye; a bigger piece pulls the blob, then merges;
	// a smaller one pushes its platform; the player's death resets the boss; the push animation.
	[Fact]
	public void Boss_FollowsPullsPushesMergesAndResets() {
		Start("Level01");
		Run("wait 0.05");
		Transform blob = Find("BossBlob").transform;
		Assert.Equal(blob.position, Find("BossCore").transform.position);
		Assert.Equal(0.5f, Find("BossEye").transform.localPosition.x, 3);
		Run("enter BossCore BossPieceInfluence", "wait 0.05");
		Assert.True(Find("BossPlatform").rigidbody.velocity.x < 0);
		Assert.Same(Find("BossPlatform").transform, Find("BossPiece").transform.parent);
		Run("enter BossCore BossRockInfluence", "wait 0.05");
		Assert.True(blob.GetComponent<Rigidbody>().velocity.x > 0);
		Run("wait 1");
		Assert.Null(Find("BossRock"));
		Assert.Equal(4f, blob.localScale.x);
		Run("enter Death", "wait 1.2");
		Assert.Equal(2f, blob.localScale.x);
		Assert.Equal(new Vector3(250, 0, 0), blob.position);
		Run("enter BossPush");
		Assert.True(Find("PushAnimation").animation.isPlaying);
	}

	// The HUD is laid out for 720p, or for 1080p when the splash set that resolution.
	[Theory]
	[InlineData(false, 720, -403.3136f)]
	[InlineData(true, 1080, -641.9503f)]
	public void Hud_LayoutForResolution(bool fromSplash, int height, float x) {
		Start(fromSplash ? null : "MainMenu");
		Run(fromSplash ? "click Skip;wait 0.1" : "", "click 1PLAY", "wait 0.1");
		Assert.Equal(height, Find("HUDRoot").GetComponent<UIRoot>().manualHeight);
		Assert.Equal(x, Find("LevelName").transform.localPosition.x, 3);
	}

	// The touch controls: move stick, aim stick (shoots on release), retract, shot toggle.
	[Fact]
	public void Hud_TouchControls() {
		Start("MainMenu", "android");
		Run("click 1PLAY", "wait 0.1");
		Assert.NotNull(Find("TouchUI"));
		Run("drag MoveNub 0.3 0", "wait 0.2");
		Assert.True(Blob().transform.position.x > 0.5f);
		Run("release MoveNub", "drag AimThumbStick 0 40", "release AimThumbStick", "wait 0.05");
		Assert.Equal(3f, Blob("SubMatter").GetSize());
		Assert.True(Blob("SubMatter").rigidbody.velocity.y > 0);
		Run("release Retract", "wait 0.3");
		Assert.Equal(4f, Blob().GetSize());
		Run("click ShotToggle", "release AimThumbStick", "wait 0.05");
		Assert.Equal(1f, Blob("SubMatter").GetSize());
	}

	// Mesh merge (the merging object's own mesh too, a part without UVs or normals keeps
	// its share), UV rotate/offset/scale, scrolling UVs, render queue, forced scale (also when one
	// axis is already right), the collider gizmo as the editor draws it, and the periodic garbage
	// collection.
	[Fact]
	public void VisualHelpers_Apply() {
		int collections = GC.CollectionCount(2);
		Start("Level01");
		Run("wait 0.6");
		SkinnedMeshRenderer merged = Find("MergedMesh").GetComponent<SkinnedMeshRenderer>();
		Assert.Equal(12, merged.sharedMesh.vertices.Length);
		Assert.Equal(12, merged.sharedMesh.uv.Length);
		Assert.Equal(12, merged.sharedMesh.normals.Length);
		Assert.Equal(new Vector2(1, 0), merged.sharedMesh.uv[9]);
		Assert.NotNull(merged.sharedMaterial);
		Assert.False(Find("MergePart1").renderer.enabled);
		Vector2 uv = Find("UVQuad").GetComponent<MeshFilter>().sharedMesh.uv[1];
		Assert.Equal(1f, uv.x, 3);
		Assert.Equal(1f, uv.y, 3);
		Material water = Find("ScrollingQuad").renderer.sharedMaterial;
		Assert.InRange(water.GetTextureOffset("_MainTex").x, 0.2f, 0.4f);
		Assert.Equal(3100, water.renderQueue);
		Assert.Equal(new Vector3(2, 3, 1), Find("ForcedScale").transform.localScale);
		Find("ForcedScale").transform.localScale = new Vector3(1, 3, 1);
		Run("wait 0.05");
		Assert.Equal(new Vector3(2, 3, 1), Find("ForcedScale").transform.localScale);
		Find("ColliderGizmo").SendMessage("OnDrawGizmos");
		Assert.Equal(new Color(0, 1, 0, 0.08f), Gizmos.color);
		Assert.True(GC.CollectionCount(2) > collections);
	}

	// The analytics example: keys set, the ball falls, the paddle moves, the floor ends
	// the game with the high score.
	[Fact]
	public void AnalyticsExample_FloorEndsGameWithHighScore() {
		Start("GA_Example");
		Assert.Equal("YOUR_GAME_KEY", GA.API.Submit.GameKey);
		Run("axis Horizontal 1", "wait 0.3");
		Assert.True(Find("Ball").transform.position.y < 4);
		Assert.True(Find("Paddle").transform.position.x > 0);
		Run("hit Floor Ball", "wait 0.05");
		Assert.Null(Find("Ball"));
		Assert.True(PlayerPrefs.GetFloat("GA_ExampleHighScore") > 0.2f);
	}
}
