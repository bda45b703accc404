/*
 * Builds one level scene in code, the same for every level index, and wires the parts to each
 * other as inspector fields would. It creates the shared menu root when no earlier scene left one.
 * The HUD comes first, then GameLogic, then the player, whose references are handed back to
 * GameLogic. After that come the triggers, props, switches, level scripts, tutorials and the boss,
 * and some of these point at each other. Most parts are placed along x, from the spawn point near
 * 0 to the boss at 250.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one level builder behind the forty level scenes: camera, game logic, player, HUD and one of
/// each level script, every object under its own name so that an input line can reach it.
/// </summary>
public static partial class Scenes {
	static void Level() {
		// Started straight from a level (no menu scene before it): the menu root the game keeps
		// across levels is made here instead.
		if (!GameObject.Find("MenuRoot")) {
			MenuRoot();
		}
		// Scene camera, at the root at the origin; it is later handed to PlayerCore.MainCamera and
		// given the camera lerp script.
		GameObject cam = Go("Main Camera");
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		cam.Add<AudioSource>();
		// Root object at (0, 2); it only becomes GameLogic.SpawnPoint once the player exists.
		GameObject spawn = Go("SpawnPoint", null, 0, 2);
		// Not public in the game's assembly, so added by its type, as a scene file names it.
		Go("GarbageCollector").AddComponent(typeof(GameLogic).Assembly.GetType("GarbageCollectionManager"));
		// One MultiSwitchMetaRef is shared by every switch and by the tesla emitter further on.
		MultiSwitchMetaRef meta = Go("SwitchMaterials").Add<MultiSwitchMetaRef>();
		// Reflection fills each public Material field of the meta object with a blank material of
		// the field's own name, so a field named X gets Mat("X") and a new field is filled with no
		// change here.
		foreach (System.Reflection.FieldInfo f in typeof(MultiSwitchMetaRef).GetFields()) {
			if (f.FieldType == typeof(Material)) {
				f.SetValue(meta, Mat(f.Name));
			}
		}

		// ---- the HUD (UIRoot / camera / anchor / GameHUD, as its layout expects), made before the
		// game logic so that it starts first and hears the level start ----
		GameObject hudRoot = Go("HUDRoot");
		hudRoot.Add<UIRoot>();
		// The inner Go calls run first, so the chain is HUDRoot > HUDCamera > HUDAnchor > GameHUD,
		// and every HUD element below hangs under GameHUD.
		GameObject hud = Go("GameHUD", Go("HUDAnchor", Go("HUDCamera", hudRoot)));
		GameHUD gameHud = hud.Add<GameHUD>(x => x.SafeAreaChecks = true);
		gameHud.LevelLabel = Label("LevelName", hud);
		// These labels are not stored in any field; they can still be reached by their object
		// names.
		Label("LevelTime", hud);
		Label("LevelScore", hud);
		UILabel coins = Label("Collectibles", hud);
		UILabel deaths = Label("DeathCount", hud);
		Label("MartyText", hud);
		// GameHUD's layout moves the menu button by this exact name.
		Button("GraviMenuButton", hud, "OpenMenu", hud);
		// Panel is inactive by default, so true is passed to start the touch controls shown.
		UIPanel touchUI = Panel("TouchUI", hud, true);
		GameObject touch = touchUI.gameObject;
		// The sticks sit at local (-400, -250) and (400, -250) under TouchUI, one in each lower
		// corner.
		GameObject move = Go("MoveThumbStick", touch, -400, -250);
		GameObject nub = Go("MoveNub", move);
		nub.Add<BoxCollider>();
		// The drag target is the nub itself, so a drag moves the nub and the joystick reads its
		// offset through j.nub.
		UIDragObject drag = nub.Add<UIDragObject>(d => d.target = nub.transform);
		move.Add<NGUIJoystick>(j => {
			j.HorizontalOnly = true;
			j.nub = drag;
		});
		GameObject aim = Go("AimThumbStick", touch, 400, -250);
		aim.Add<BoxCollider>();
		// The aim stick's nub is a bare child object; no collider or drag script is added to it.
		UIJoystick aimStick = aim.Add<UIJoystick>(j => j.Nub = Go("AimNub", aim).transform);
		// Retract: a release retracts (NGUIRetract); the click message goes where GameHUD maps it.
		GameObject retract = Button("Retract", touch, "OnRetractClick");
		retract.Add<NGUIRetract>();
		Button("ShotToggle", touch, "SetShotToggle");
		// Tutorial hints, hidden until a tutorial shows them.
		GameObject[] hints = new GameObject[7];
		string[] hintNames = { "HintJoystick", "HintMouse", "HintTouch", "HintTouchControl", "AimHint", "MoveHint", "MoveMarker" };
		for (int i = 0; i < hints.Length; i++) {
			// Each hint is an inactive label whose text is its own name, and the hint scripts
			// further on index this array, so the order of hintNames must not change.
			hints[i] = Label(hintNames[i], hud, hintNames[i], false).gameObject;
		}

		// GameLogic is given the aim stick as its only touch joystick; the move stick is not in
		// touchJoysticks.
		GameLogic logic = Go("GameLogic").Add<GameLogic>(l => {
			l.DeathAnimations = new List<DeathAnimation>();
			l.CoinScore = coins;
			l.DeathCount = deaths;
			l.TouchUI = touchUI;
			l.touchJoysticks = new[] { aimStick };
		});

		// ---- the player ----
		PlayerEntity player = Go("Player").Add<PlayerEntity>();
		// Layer looks the name up with LayerMask.NameToLayer, so the name must match a layer the
		// project defines.
		GameObject blob = Go("MainBlob", player.gameObject).Layer("Player");
		player.MainBlob = blob.Add<PlayerMatter>();
		blob.Add<Rigidbody>(r => r.drag = 2);
		blob.Add<SphereCollider>();
		blob.Add<PlayerAudioOnCollision>();
		GameObject core = Go("Core", player.gameObject).Layer("Core");
		// The core is a trigger with a kinematic rigidbody: it can report trigger contacts, but
		// physics forces do not move it.
		core.Add<SphereCollider>(c => c.isTrigger = true);
		core.Add<Rigidbody>(r => r.isKinematic = true);
		player.CoreAudioSource = core.Add<AudioSource>();
		// Add runs the lambda before it returns, so Core.AimPivot already exists when the next
		// line reads it.
		player.Core = core.Add<PlayerCore>(c => {
			c.AimPivot = Go("AimPivot", core);
			c.Influence = Go("Influence", core).Layer("InfluenceCollider");
			c.Influence.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 15; });
			c.ProgressBar = Go("MatterMeter", core);
			c.ProgressBar.Add<UISlider>();
			c.EyeTexture = Go("Eye", core).Add<UITexture>();
			c.NGUILabel = Label("CoreText", core);
			c.MainCamera = cam;
		});
		player.AimObject = player.Core.AimPivot;
		// The piece template is a prefab: it is taken out of the root list, so it never shows up
		// among the scene's objects.
		GameObject piece = Prefab("MatterPiece").Layer("Matter");
		piece.Add<PlayerMatter>();
		piece.Add<Rigidbody>();
		piece.Add<SphereCollider>();
		// The piece's influence sphere keeps the default radius, unlike the core's radius of 15.
		Go("PieceInfluence", piece).Layer("InfluenceCollider").Add<SphereCollider>(s => s.isTrigger = true);
		player.MatterPrefab = piece;
		player.SpawnEffect = Prefab("SpawnEffect");
		player.SpawnEffect.Add<ParticleSystem>();

		// GameLogic was created before the player existed, so its player references are filled in
		// only here.
		logic.player = player.transform;
		logic.playerEntity = player;
		logic.SpawnPoint = spawn.transform;

		// ---- checkpoints, hazards, goal ----
		for (int i = 1; i <= 2; i++) {
			// Checkpoint1 sits at x = 40 and Checkpoint2 at x = 80; each is given an Id equal to
			// its number.
			GameObject cp = Trigger("Checkpoint" + i, null, 40 * i, 0);
			cp.Add<AnimateOnTarget>();
			cp.Anim("CheckpointOn");
			player.Checkpoints.Add(new PlayerCheckpoint { Id = i, checkpoint = cp });
		}
		Trigger("Death", null, 60, -20, "Death");
		Trigger("Finish", null, 200, 0, "Finish");
		Trigger("Collectable", null, 100, 10, "Collectable");
		Trigger("AwardA18", null, 110, 0).Add<AwardTriggerCustom>(a => a.Award = AwardTriggerCustom.AwardID.A18);
		Trigger("AwardA23", null, 120, 0).Add<AwardTriggerCustom>(a => a.Award = AwardTriggerCustom.AwardID.A23);
		// The object names are built from the enum names: UP gives "AwardA24Up", DOWN
		// "AwardA24Down" and MIDDLE "AwardA24Middle", all at x = 130.
		foreach (AwardTriggerCustom.Award22States path in new[] { AwardTriggerCustom.Award22States.UP, AwardTriggerCustom.Award22States.DOWN, AwardTriggerCustom.Award22States.MIDDLE }) {
			string name = path.ToString();
			Trigger("AwardA24" + name[0] + name.Substring(1).ToLower(), null, 130, 0).Add<AwardTriggerCustom>(a => {
				a.Award = AwardTriggerCustom.AwardID.A24;
				a.Path = path;
			});
		}

		// ---- moving things: _Interactives go back to their start on a respawn ----
		GameObject props = Go("_Interactives");
		GameObject rotating = Go("RotatingProp", props, 20, 10);
		rotating.Add<RotateObject>(r => {
			r.Target = rotating.transform;
			r.speed = 90;
		});
		GameObject animated = Go("AnimatedProp", props, 30, 10);
		animated.Anim("PropMove");
		// The trigger plays the Animation that Anim added to AnimatedProp, after a 0.5 s delay.
		Trigger("AnimationTrigger", null, 25, 0).Add<TriggerDelayedAnimationList>(t => {
			t.Animations = new List<Animation> { animated.animation };
			t.AnimationDelay = 0.5f;
		});
		GameObject burner = Go("Burner", props, 50, 0);
		// With two clips, the default clip is the first one, BurnerHide, and neither clip plays on
		// its own.
		burner.Anim("BurnerHide", "BurnerShow");
		// The flame is a child trigger at local (0, 1), tagged Death, and OnOffAnimation gets its
		// collider.
		burner.Add<OnOffAnimation>(b => b.ColliderObj = Trigger("BurnerFlame", burner, 0, 1, "Death").collider);
		// Bounds is a root object scaled to 400 x 100 x 10 with a mesh renderer; KeepInBounds
		// reads that renderer.
		GameObject bounds = Go("Bounds", null, 0, 0);
		bounds.transform.localScale = new Vector3(400, 100, 10);
		bounds.Show("bounds");
		GameObject boxed = Go("BoundedBox", props, 300, 0);
		boxed.Add<KeepInBounds>(k => k.m_boundsTarget = bounds.renderer as MeshRenderer);

		// ---- switches and what they switch: three gravity fields ----
		Gravity[] fields = new Gravity[3];
		string[] fieldNames = { "GravityUp", "GravityDown", "GravityFlip" };
		for (int i = 0; i < 3; i++) {
			// The fields sit at x = 70, 80 and 90, each directly above its switch base at y = -5.
			GameObject f = Trigger(fieldNames[i], null, 70 + 10 * i, 0);
			// The lambda runs inside Add, so it reads the i of the current pass: GravityDown (i =
			// 1) gets -500 and the other two get 500.
			fields[i] = f.Add<Gravity>(x => x.Amount = i == 1 ? -500 : 500);
			Go("mesh_panel", f).Show("panel", "trim");
			// GravityUp and GravityFlip get ptcl_red_up and GravityDown gets ptcl_blue_down. The
			// gravity neutralizer finds these children by name.
			Go(i == 0 ? "ptcl_red_up" : i == 1 ? "ptcl_blue_down" : "ptcl_red_up", f).Add<ParticleSystem>();
		}
		// The field that the activate switch turns on starts off.
		fields[0].gameObject.SetActive(false);
		// One swap particle prefab is shared by all three switches.
		GameObject swapPrefab = Prefab("ptcl_blue_down");
		swapPrefab.Add<ParticleSystem>();
		MultiSwitch.ActionTypes[] actions = { MultiSwitch.ActionTypes.ACTIVATE, MultiSwitch.ActionTypes.DEACTIVATE, MultiSwitch.ActionTypes.SWAP };
		for (int i = 0; i < 3; i++) {
			// The name is the enum name with only its first letter kept upper case, so ACTIVATE
			// gives "SwitchActivate".
			string name = "Switch" + actions[i].ToString()[0] + actions[i].ToString().Substring(1).ToLower();
			GameObject trail = Go(name + "Trail");
			Go("trail", trail).Show("trail");
			GameObject stand = Go(name + "Base", null, 70 + 10 * i, -5);
			Go("mesh_panel", stand).Show("panel", "trim");
			int k = i;
			Trigger(name, stand, 0, 0).Add<MultiSwitch>(s => {
				s.MetaRef = meta;
				s.Action = actions[k];
				// Each switch drives the field with its own index: Activate drives GravityUp,
				// Deactivate drives GravityDown and Swap drives GravityFlip.
				s.Targets = new List<GameObject> { fields[k].gameObject };
				s.TargetTrails = new List<GameObject> { trail };
				s.OffMaterial = Mat("switch_off");
				// Activate reverts by itself after 3 s; activate and swap revert on a respawn before
				// the second checkpoint.
				s.DoForSeconds = k == 0 ? 3 : 0;
				s.RevertOnReset = k != 1;
				// This is the list's second entry, which is Checkpoint2 if the list was empty
				// before the checkpoint loop.
				s.CheckPoint = player.Checkpoints[1].checkpoint;
				s.SwapPrefab = swapPrefab;
				s.SwapPanel = Mat("swap_panel");
				s.SwapTrim = Mat("swap_trim");
			});
		}

		// ---- the other level scripts ----
		GameObject tesla = Go("TeslaEmitter", null, 150, 0);
		Go("mesh_panel", tesla).Show("panel", "trim");
		Go("TeslaSpark", tesla).Add<ParticleSystem>();
		tesla.Add<OnOffEmitter>(e => {
			e.MetaRef = meta;
			e.PanelColor = OnOffEmitter.PanelColors.BLUE;
			e.BatteryLight = Go("TeslaBattery", tesla).Add<UISlider>();
			// The beam is a child trigger tagged Death, so the emitter switches a killing collider
			// on and off.
			e.ColliderObj = Trigger("TeslaBeam", tesla, 0, 1, "Death").collider;
			e.OnParticlePrefabs = new List<ParticleSystem>();
		});
		GameObject neutralized = Go("NeutralizeTarget", null, 160, 0);
		neutralized.Add<BoxCollider>();
		neutralized.Show("field");
		GameObject neutralizer = Trigger("Neutralizer", null, 155, 0);
		neutralizer.Show("neutralizer");
		neutralizer.Add<Neutralize>(n => n.ObjectToNeutralize = neutralized.transform);
		// This targets GravityDown and looks up its children mesh_panel and ptcl_blue_down by
		// name. If those names change, Find returns null and reading .gameObject throws.
		Trigger("GravityNeutralizer", null, 165, 0).Add<NeutralizeGravity>(n => {
			n.Target = fields[1];
			n.Panel = fields[1].transform.Find("mesh_panel").gameObject;
			n.Particle = fields[1].transform.Find("ptcl_blue_down").gameObject;
			n.OffMaterial = Mat("off");
		});
		GameObject grate = Go("Grate", null, 170, 0);
		grate.Add<BoxCollider>();
		// GrateTarget is a separate root object at (170, 20), above the grate.
		grate.Add<SeparateMatter>(s => s.grateTarget = Go("GrateTarget", null, 170, 20).transform);
		GameObject polarity = Go("ReversePolarity", null, 175, 10);
		polarity.Add<SphereCollider>(c => c.isTrigger = true);
		polarity.Add<ReversePolarity>();
		GameObject nonStick = Go("NonStick", null, 180, 0);
		nonStick.Add<BoxCollider>();
		nonStick.Add<NonStick>();
		nonStick.Add<SurfaceTension>(s => s.Layer = SurfaceTension.SurfaceLayer.NonStick);
		GameObject wall = Go("SoundWall", null, 185, 0);
		wall.Add<BoxCollider>();
		wall.Add<SoundEffectOnCollision>(s => s.Clips = new[] { new AudioClip("bump", 0.2f) });
		GameObject swapTarget = Go("SwapTarget", null, 190, 0);
		swapTarget.Show("before");
		// SwapTarget starts with the "before" material, and the trigger is given the "after"
		// material.
		Trigger("MaterialSwap", null, 188, 0).Add<triggerMaterialSwap>(t => {
			t.objectTransform = swapTarget.transform;
			t.NewMaterial = Mat("after");
		});
		// Camera move: the trigger turns on the camera's lerp between two markers.
		cam.Add<triggerCameraSwitchLerp>(c => {
			// The markers are root objects at (0, 10) and (100, 30), and the look target is at the
			// origin.
			c.startMarker = Go("CameraStart", null, 0, 10).transform;
			c.endMarker = Go("CameraEnd", null, 100, 30).transform;
			c.target = Go("CameraTarget").transform;
			c.enabled = false;
		});
		Trigger("CameraTrigger", null, 90, 0).Add<triggerLerp>();

		// ---- tutorials ----
		Trigger("TutorialHint", null, 5, 0).Add<OnTriggerShow>(t => {
			t.ObjectToShowJoystick = hints[0];
			t.ObjectToShowMouse = hints[1];
			t.ObjectToShowTouch_Marker = hints[2];
			t.ObjectToShowTouch_Control = hints[3];
		});
		List<GameObject> points = new List<GameObject>();
		for (int i = 1; i <= 2; i++) {
			// The shoot points sit at (15, 15) and (20, 15) and start inactive; the aim tutorial
			// gets them as its ShootPoints.
			GameObject p = Trigger("ShootPoint" + i, null, 10 + 5 * i, 15);
			p.Add<OnTriggerHideTutorial>();
			p.SetActive(false);
			points.Add(p);
		}
		// This tutorial takes the last three hints, indices 4 to 6: AimHint, MoveHint and
		// MoveMarker.
		Trigger("TutorialAim", null, 12, 0).Add<OnTriggerCustomTutorial>(t => {
			t.RetractButton = retract;
			t.NonTouchTrigger = Label("NonTouchHint", hud, "Shoot the targets").gameObject;
			t.ShootPoints = points;
			t.AimControl = hints[4];
			t.MoveControl = hints[5];
			t.MoveMarker = hints[6];
		});

		// ---- the boss ----
		GameObject boss = Go("Boss", null, 250, 0);
		GameObject bossBlob = Go("BossBlob", boss);
		// Only the boss blob carries the Boss tag; the core and the loose pieces are untagged.
		bossBlob.tag = "Boss";
		bossBlob.Add<Rigidbody>();
		bossBlob.Add<SphereCollider>();
		bossBlob.transform.localScale = Vector3.one * 2;
		GameObject bossCore = Go("BossCore", boss).Layer("Core");
		bossCore.Add<SphereCollider>(c => c.isTrigger = true);
		bossCore.Add<Rigidbody>(r => r.isKinematic = true);
		bossCore.Add<BossCore>(c => {
			c.AimPivot = Go("BossAimPivot", bossCore);
			c.Influence = Go("BossInfluence", bossCore).Layer("InfluenceCollider");
			c.Eye = Go("BossEye", bossCore);
			c.EyeTexture = c.Eye.Add<UITexture>();
		});
		boss.Add<BossEntity>(b => {
			b.MainBlob = bossBlob.Add<BossMatter>();
			// BossAimPivot was already made by the BossCore lambda above, so this Find depends on
			// that object's name.
			b.AimObject = bossCore.transform.Find("BossAimPivot").gameObject;
		});
		// A small piece out of merge reach, stuck to a platform (pushed), and a bigger one further
		// off (it pulls the boss blob, then merges).
		GameObject bossPiece = Go("BossPiece", boss, 10, 0);
		GameObject bossPlatform = Go("BossPlatform", boss, 10, -2);
		bossPlatform.Add<Rigidbody>();
		bossPiece.Add<BossMatter>(m => m.MoveableUnit = bossPlatform);
		bossPiece.Add<Rigidbody>();
		Go("BossPieceInfluence", bossPiece).Layer("InfluenceCollider").Add<SphereCollider>(c => c.isTrigger = true);
		GameObject bossRock = Go("BossRock", boss, 20, 0);
		bossRock.transform.localScale = Vector3.one * 4;
		bossRock.Add<BossMatter>();
		Go("BossRockInfluence", bossRock).Layer("InfluenceCollider").Add<SphereCollider>(c => c.isTrigger = true);
		GameObject push = Go("PushAnimation", null, 240, 0);
		push.Anim("Anti_Gravi_Push_Right");
		Trigger("BossPush", null, 235, 0).Add<TriggerBossAnimation>(t => t.antiGravi = push.animation);

		// ---- visual helpers ----
		// The merging object is a part too; the first child part has no UVs or normals.
		GameObject merged = Quad(Go("MergedMesh", null, 0, -10));
		for (int i = 1; i <= 2; i++) {
			Quad(Go("MergePart" + i, merged, i * 2, 0));
		}
		// Quad makes a separate Mesh for each object, so clearing this mesh leaves the UVs and
		// normals of the other quads intact.
		Mesh bare = merged.transform.Find("MergePart1").GetComponent<MeshFilter>().sharedMesh;
		bare.uv = new Vector2[0];
		bare.normals = new Vector3[0];
		merged.Add<MeshMerger>(m => m.meshFilters = new MeshFilter[0]);
		Quad(Go("UVQuad", null, 10, -10)).Add<UVManipulate>(u => {
			u.Rotation = 90;
			u.UVOffset = new Vector2(0.5f, 0);
			u.UVScaleOffset = new Vector2(2, 1);
		});
		GameObject scrolling = Go("ScrollingQuad", null, 20, -10);
		scrolling.Show("water");
		scrolling.Add<ScrollingUVs>(s => s.uvAnimationRate = new Vector2(0.5f, 0));
		// The material that gets queue 3100 is the "water" material that Show put on
		// ScrollingQuad.
		Go("RenderOrder").Add<RenderQueue>(r => r.Materials = new List<RenderQueueMap> { new RenderQueueMap { Order = 3100, Material = scrolling.renderer.sharedMaterial } });
		Go("ForcedScale", null, 30, -10).Add<ForceScale>(s => { s.x = 2; s.y = 3; });
		GameObject gizmo = Go("ColliderGizmo", null, 40, -10);
		gizmo.Add<BoxCollider>();
		gizmo.Add<ShowCollider>();
	}

	/// <summary>
	/// Gives g a unit square in the XY plane from (0,0) to (1,1), made of two triangles (0,2,1) and
	/// (2,3,1), with all-zero normals and corner UVs. It then adds a "quad" renderer and returns g
	/// so that calls can be chained.
	/// </summary>
	static GameObject Quad(GameObject g) {
		g.Add<MeshFilter>(f => f.sharedMesh = new Mesh {
			vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
			normals = new Vector3[4],
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
			triangles = new[] { 0, 2, 1, 2, 3, 1 }
		});
		g.Show("quad");
		return g;
	}
}
