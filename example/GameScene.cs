/*
 * Builds the game scene: a LevelManager object carrying the player rig, the five disabled level
 * scripts, their music and the ship's entry animator, then a curtain, the five level backgrounds
 * and the canvas UI. Backgrounds builds every level's scenery and returns it deactivated, in level
 * order. Interface fills the canvas created before the ship with the side panel, mission panels,
 * boss bar, end-of-level, amulet seal, game-over and pause parts. It adds the
 * TextInternationalizer last, so that gathers every translated Text. SummonOnStateEnter is the
 * animator behaviour whose state entry spawns the amulet summon.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene 3: the levels, the player, the managers on "LevelManager", the backgrounds and the UI.
public static class GameScene
{
	public static void Build()
	{
		// Every manager, the player rig, the level scripts and the attract-mode script share this
		// one object.
		GameObject managers = Kit.Obj("LevelManager");
		var levelManager = managers.AddComponent<LevelManager>();
		// The UI comes to life before the ship, so its handlers of the ship's events run first.
		GameObject canvas = Kit.Obj("Canvas");
		// Built onto the managers object, where Interface later looks up a PauseManager and
		// LevelPrefabs.Build a StaticPrefabDispenser; nothing else in this file adds either, so
		// this call stays ahead of both.
		GameObject ship = PlayerRig.Build(managers, null);
		managers.AddComponent<LevelEventReceiver>();
		Kit.Add<AttractModeScript>(managers, a => a.FrameBeforeTitileScreen = 3600);
		// Read from the assembly's embedded resources by Kit.Asset, so the resource name must
		// match exactly.
		ship.GetComponent<PlayerController>().AttractModeReplay = Kit.Asset("AttractModeReplay.rep");

		GameObject entry = Kit.Obj("Ship Entry");
		var animator = entry.AddComponent<Animator>();
		// Entry carries the EntryAnimationBehavior and moves on to Done when ExitTrigger fires;
		// the level manager receives this animator below.
		animator.AddState("Entry", 2, ScriptableObject.CreateInstance<EntryAnimationBehavior>());
		animator.AddState("Done", 1);
		animator.AddTransition("Entry", "Done", "ExitTrigger", true);

		// Adds the five level scripts, disabled, to the managers object and returns them in level
		// order.
		levelManager.Levels = LevelPrefabs.Build(managers);
		levelManager.WaitTimeAfterDefeatingBoss = 180;
		levelManager.EntryAnimator = animator;
		levelManager.LevelMusic = new BgmParameters[5];
		for (int i = 0; i < 5; ++i)
		{
			// i + 1 names the clips Level 1 to Level 5. Each is a blank 120 s mono clip from
			// Kit.Clip, 120 × 44100 = 5,292,000 samples, with the loop points 8 and 100 inside
			// that length.
			levelManager.LevelMusic[i] = new BgmParameters { BGM = Kit.Clip("Level " + (i + 1) + " Music", 120), LoopStart = 8, LoopEnd = 100 };
		}

		GameObject curtain = Kit.Obj("Curtain");
		curtain.AddComponent<SpriteRenderer>();
		// Timings are in frames: 120 frames of waiting, then 60 to fade in; fading out also takes
		// 60.
		Kit.Add<CurtainController>(curtain, c => { c.WaitTimeInFramesBeforeFadeIn = 120; c.FadeInTimeInFrames = 60; c.FadeOutTimeInFrames = 60; });

		// Index i holds level i + 1's backgrounds, the same order as Levels and LevelMusic.
		levelManager.LevelScenery = Backgrounds();
		// The canvas made before the ship only now gets its Canvas component and children.
		Interface(canvas, managers.GetComponent<PauseManager>());
	}

	// Each level's backgrounds, inactive until the level manager shows them as their level starts.
	static GameObject[] Backgrounds()
	{
		GameObject root = Kit.Obj("Backgrounds");
		var levels = new GameObject[5];

		// Level 1 starts 500 units to the left, tilted 20 degrees, with a bamboo prefab for its
		// Level1Terrain.
		levels[0] = Terrain("Level 1 Terrain", root, new Vector3(-500, -10, 0), 20);
		Kit.Add<Level1Terrain>(levels[0], t => t.BambooPrefab = EngineHost.MakePrefab(Kit.Obj("Bamboo")));

		levels[1] = Terrain("Level 2 Terrain", root, new Vector3(0, -10, 0), 20);
		levels[1].AddComponent<Level2Terrain>();
		GameObject water = Kit.Obj("Water", levels[1].transform);
		water.AddComponent<SpriteRenderer>();
		// Three blank sprites at 10 frames each make one 30-frame cycle of the water.
		Kit.Add<SpriteAnimator>(water, s => { s.FramesPerSprite = 10; s.Sprites = new[] { new Sprite(), new Sprite(), new Sprite() }; });

		// Level 3 has no Terrain or LevelTime: it is only a holder for the snow spawner.
		levels[2] = Kit.Obj("Level 3 Terrain", root.transform);
		GameObject snow = EngineHost.MakePrefab(Kit.Obj("Snow"));
		snow.AddComponent<ParticleSystem>().duration = 3600;
		Kit.Add<Level3TerrainSnowSpawner>(levels[2], s => s.SnowPrefab = snow);

		// Slope 0 leaves the level 4 terrain flat at the origin.
		levels[3] = Terrain("Level 4 Terrain", root, Vector3.zero, 0);
		// Wide enough that eruptions, placed at random in it until one lands in the game area, find it
		// all through the level.
		Kit.Obj("Lava", new Vector3(0, -10, 200), levels[3].transform).AddComponent<MeshRenderer>().transform.localScale = new Vector3(100, 1, 100);
		Kit.Add<Level4Terrain>(levels[3], t => { t.lavaEruptionPrefab = PlayerRig.Explosion("Lava Eruption"); t.maxOffset = 0.1f; t.minAlbedo = 0.5f; });
		// Under the play area, it drops coins by the ship as the terrain carries it past (about frame 1800).
		GameObject gold = LevelTime(Kit.Obj("Gold Source", new Vector3(0, -10, 60), levels[3].transform));
		gold.AddComponent<ParticleSystem>();
		gold.AddComponent<GoldSource>();

		// Level 5 counts level time like the terrains but, not going through Terrain, has no
		// CustomPhysics or tilt; it sits 50 units below.
		levels[4] = LevelTime(Kit.Obj("Level 5 Starfield", new Vector3(0, -50, 0), root.transform));
		Kit.Add<StarfieldScrolling>(levels[4], s =>
		{
			s.velocity = 0.01f;
			s.starfield1 = Stars("Starfield 1", levels[4], false);
			s.starfield2 = Stars("Starfield 2", levels[4], false);
			s.starfield3 = Stars("Starfield 3", levels[4], false);
			s.cosmos = Stars("Cosmos", levels[4], true);
		});
		GameObject planet = Kit.Obj("Planet", new Vector3(20, 0, 40), levels[4].transform);
		var planetRenderer = planet.AddComponent<MeshRenderer>();
		// 0.2 degrees a frame about y is one full turn every 1800 frames.
		Kit.Add<RotateSelf>(planet, r => r.RotationPerFrameInDegrees = new Vector3(0, 0.2f, 0));
		Kit.Add<GlowControl>(planet, g =>
		{
			g.mode = GlowControl.GlowMode.SPULSE;
			g.baseIntensity = 1;
			g.pulseRadius = 0.5f;
			g.glowObjects = new Renderer[] { planetRenderer };
			// The planet's own renderer glows in SPULSE mode with these two colours.
			g.glowColors = new[] { new Color(0.6f, 0.8f, 1), new Color(1, 0.6f, 0.2f) };
		});

		foreach (GameObject level in levels)
		{
			// Deactivated only once built: the children and components attached above stay, and
			// start inactive in the hierarchy along with their level.
			level.SetActive(false);
		}
		return levels;
	}

	// A hub that counts its frames from its level's start, as the levels do: a rewind to the start then
	// never takes it below frame 0, where it would go back to a pool.
	static GameObject LevelTime(GameObject go)
	{
		go.AddComponent<ScriptHub>();
		go.AddComponent<LevelEventReceiver>();
		return go;
	}

	// A terrain scrolling down its slope.
	static GameObject Terrain(string name, GameObject root, Vector3 position, float slope)
	{
		GameObject terrain = LevelTime(Kit.Obj(name, position, root.transform));
		// Euler(slope, 0, 0) tilts about x: 20 for levels 1 and 2, 0 for level 4.
		terrain.transform.rotation = Quaternion.Euler(slope, 0, 0);
		terrain.AddComponent<CustomPhysics>();
		return terrain;
	}

	static GameObject Stars(string name, GameObject parent, bool galaxy)
	{
		GameObject stars = Kit.Obj(name, parent.transform);
		stars.AddComponent<MeshFilter>();
		var colors = new[] { Color.white, new Color(1, 0.9f, 0.7f), new Color(0.7f, 0.8f, 1) };
		// galaxy picks StarryGalaxy over StarrySky; both get 200 stars in white, a warm and a cool
		// tint.
		if (galaxy)
		{
			Kit.Add<StarryGalaxy>(stars, g => { g.numStars = 200; g.starColors = colors; });
		}
		else
		{
			Kit.Add<StarrySky>(stars, g => { g.numStars = 200; g.starColors = colors; });
		}
		return stars;
	}

	static void Interface(GameObject canvas, PauseManager pauseManager)
	{
		canvas.AddComponent<Canvas>();
		// Reference size 1920 × 1080; RenderScene below is 840 wide at the same height.
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
		Transform ui = canvas.transform;
		GameObject renderScene = Kit.Obj("RenderScene", ui);
		renderScene.AddComponent<RectTransform>().sizeDelta = new Vector2(840, 1080);

		// The side panel beside the game area: fever bar and mission progress.
		GameObject side = Kit.Obj("Side Panel", renderScene.transform);
		side.AddComponent<RectTransform>();
		// Placed by AutoPosition 40 units off the game area and 80 from the top.
		Kit.Add<AutoPosition>(side, a => { a.DistanceFromGameArea = 40; a.DistanceFromTop = 80; });
		GameObject fever = Kit.Obj("Fever Bar", side.transform);
		Kit.Add<FeverBarManager>(fever, f =>
		{
			f.Border = Kit.Image("Fever Bar Border", fever.transform);
			f.FeverBar = Kit.Image("Fever Bar Fill", fever.transform);
			f.FeverText = Kit.Text("FeverText", fever.transform, true);
			f.FeverTextActivated = Kit.Text("FeverActivated", fever.transform, true);
			f.BarColorNotInFever = new Color(0.4f, 0.6f, 1);
			f.BarColorInFever = new Color(1, 0.8f, 0.2f);
			// The plain highlight runs forward, the fever one in reverse.
			f.Highlights = new[] { Highlight("Fever Highlight", fever.transform, false) };
			f.HighlightsInFever = new[] { Highlight("Fever Highlight In Fever", fever.transform, true) };
		});
		// The intro panel and result effects go on the canvas root, the progress panel into this
		// side panel.
		MissionPanels(ui, side.transform);

		GameObject bossBar = Kit.Obj("Boss HP Bar", ui);
		bossBar.AddComponent<ScriptHub>();
		GameObject border = Kit.Image("Boss HP Bar Border", bossBar.transform).gameObject;
		Kit.Add<BossHPBarManager>(bossBar, b =>
		{
			b.HPBarBorder = border;
			// The fill is a child of the border object, so turning the border off hides the fill
			// too.
			b.HPBar = Kit.Image("Boss HP Bar Fill", border.transform);
			// The phase divider is made as an unparented Image, then made a prefab.
			b.HPBarPhaseDividerPrefab = EngineHost.MakePrefab(Kit.Image("Boss HP Phase Divider", null).gameObject);
		});

		GameObject endLevel = Kit.Obj("End Level Panel", ui);
		// One translated LevelClear text, fading in over 1 s and out over 0.5 s.
		Kit.Add<EndLevelPanelController>(endLevel, e => { e.Texts = new[] { Kit.Text("LevelClear", endLevel.transform, true) }; e.FadeInTimeInSeconds = 1; e.FadeOutTimeInSeconds = 0.5f; });
		AmuletSeal(ui);

		GameObject gameOver = Kit.Obj("Game Over", ui);
		Kit.Add<GameOverController>(gameOver, g =>
		{
			// Image and Text both derive from MaskableGraphic, so one array holds the background
			// and the message.
			g.UI = new MaskableGraphic[] { Kit.Image("Game Over Background", gameOver.transform), Kit.Text("GameOverText", gameOver.transform, true) };
			g.FadeInTime = 60;
			g.TimeBeforeGoingToMainMenu = 120;
		});

		PauseMenu(ui, pauseManager);
		// Not translated: the third argument is left false.
		Kit.Text("Debug Info", ui).gameObject.AddComponent<ShowDebugInfo>();
		Kit.Internationalizer(ui);
	}

	static GameObject Highlight(string name, Transform parent, bool reverse)
	{
		GameObject highlight = Kit.Image(name, parent).gameObject;
		// A run takes 120 frames, starting halfway at 0.5.
		Kit.Add<HighlightRunner>(highlight, h => { h.FramesPerRun = 120; h.StartPosition = 0.5f; h.Reverse = reverse; });
		return highlight;
	}

	// The mission's intro panel, its progress beside the game area and the success and failure effects;
	// the panels count their frames through the scene, across the levels.
	static void MissionPanels(Transform ui, Transform side)
	{
		GameObject intro = Kit.Obj("Mission Panel", ui);
		intro.AddComponent<ScriptHub>();
		Kit.Add<MissionPanelController>(intro, m =>
		{
			m.Panel = Kit.Image("Mission Panel Background", intro.transform);
			m.MissionTitle = Kit.Text("MissionTitle", intro.transform, true);
			m.MissionText = Kit.Text("Mission Text", intro.transform);
			m.MissionFailCondition = Kit.Text("MissionFailCondition", intro.transform, true);
			// With no clip given, Kit.Source attaches a blank 1 s clip named after the object,
			// here "Mission Start Sound sound".
			m.MissionStart = Kit.Source(Kit.Obj("Mission Start Sound", intro.transform));
		});

		GameObject progress = Kit.Obj("Mission Progress Panel", side);
		progress.AddComponent<ScriptHub>();
		Transform p = progress.transform;
		Kit.Add<MissionProgressPanelController>(progress, m =>
		{
			m.ProgressPanel = Kit.Image("Mission Progress Background", p);
			m.MissionText = Kit.Text("Progress Mission Text", p);
			m.ProgressBarBackground = Kit.Image("Progress Bar Background", p);
			m.ProgressBar = Kit.Image("Progress Bar", p);
			m.ProgressTitle = Kit.Text("ProgressTitle", p, true);
			m.ProgressText = Kit.Text("Progress Text", p);
			m.TimeBarBackground = Kit.Image("Time Bar Background", p);
			m.TimeBar = Kit.Image("Time Bar", p);
			m.TimeTitle = Kit.Text("TimeTitle", p, true);
			m.TimeText = Kit.Text("Time Text", p);
			m.MissionCountdown = Kit.Source(Kit.Obj("Mission Countdown Sound", p));
			m.MissionWarning = Kit.Source(Kit.Obj("Mission Warning Sound", p));
		});

		GameObject effects = Kit.Obj("Mission Result Effects", ui);
		// Kit.Effect gives each animator a Hidden state and a state named successEffect or
		// failedEffect that transitions back to Hidden without a trigger.
		Kit.Add<SuccessFailedEffectsController>(effects, e => { e.SuccessEffect = Kit.Effect("Success Effect", "successEffect", effects.transform); e.FailedEffect = Kit.Effect("Failed Effect", "failedEffect", effects.transform); });
	}

	// The amulets sealed so far, shown at each level's end while the level's amulet is summoned.
	static void AmuletSeal(Transform ui)
	{
		GameObject seal = Kit.Obj("Amulet Seal", ui);
		GameObject summon = EngineHost.MakePrefab(Kit.Obj("Amulet Summon"));
		// The summon prefab gets a particle duration of 2 and DestroyEffectsObject.
		summon.AddComponent<ParticleSystem>().duration = 2;
		summon.AddComponent<DestroyEffectsObject>();
		Kit.Add<AmuletSummon>(summon, s =>
		{
			s.Earth = PlayerRig.Explosion("Earth Amulet Effect");
			s.Air = PlayerRig.Explosion("Air Amulet Effect");
			s.Water = PlayerRig.Explosion("Water Amulet Effect");
			s.Fire = PlayerRig.Explosion("Fire Amulet Effect");
			s.Aether = PlayerRig.Explosion("Aether Amulet Effect");
		});
		var animator = seal.AddComponent<Animator>();
		var summoning = ScriptableObject.CreateInstance<SummonOnStateEnter>();
		summoning.Summon = summon;
		animator.AddState("Idle", 1);
		animator.AddState("Seal", 4, summoning);
		// Activate moves Idle to Seal, whose SummonOnStateEnter spawns the summon on entry if
		// HasAmulet is true; Seal returns to Idle with no trigger.
		animator.AddTransition("Idle", "Seal", "Activate", false);
		animator.AddTransition("Seal", "Idle", null, true);
		Kit.Add<AmuletSeal>(seal, a =>
		{
			a.EarthAmulet = Kit.Panel("Earth Amulet", seal.transform);
			a.AirAmulet = Kit.Panel("Air Amulet", seal.transform);
			a.WaterAmulet = Kit.Panel("Water Amulet", seal.transform);
			a.FireAmulet = Kit.Panel("Fire Amulet", seal.transform);
			a.AetherAmulet = Kit.Panel("Aether Amulet", seal.transform);
		});
	}

	static void PauseMenu(Transform ui, PauseManager pauseManager)
	{
		GameObject root = Kit.Obj("Pause Menu", ui);
		var menu = root.AddComponent<PauseMenuController>();
		Transform r = root.transform;
		menu.PauseMenuBG = Kit.Image("Pause Menu Background", r);
		// The backgrounds are hidden by disabling the Image, not the object, unlike the panels
		// below.
		menu.PauseMenuBG.enabled = false;
		menu.InstructionPanel = Kit.Image("Instruction Panel", r);
		menu.InstructionPanel.enabled = false;
		GameObject instructions = Kit.Obj("Instructions", r);
		Kit.Add<InstructionSwitcher>(instructions, i => { i.InstructionForKeyboard = Kit.Obj("Keyboard Instructions", instructions.transform); i.InstructionForController = Kit.Obj("Pad Instructions", instructions.transform); });
		// The four hints start inactive through Hint.
		menu.RewindHintText = Hint("RewindHint", r);
		menu.EndGameText = Hint("EndGameHint", r);
		menu.RewindMoreText = Hint("RewindMoreHint", r);
		menu.ContinueText = Hint("ContinueHint", r);

		// All four panels start inactive; Swap moves between them.
		GameObject pausePanel = menu.PausePanel = Kit.Panel("Pause Panel", r);
		GameObject audioPanel = menu.AudioPanel = Kit.Panel("Audio Panel", r);
		GameObject howToPlay = menu.HowToPlayPanel = Kit.Panel("How To Play Panel", r);
		GameObject confirm = menu.ConfirmPanel = Kit.Panel("Confirm Panel", r);
		Transform pause = pausePanel.transform;
		Kit.Text("PauseTitle", pause, true);
		Kit.Button("ResumeButton", pause, pauseManager.UnPause);
		Kit.Button("AudioButton", pause, () => Swap(pausePanel, audioPanel));
		Kit.Button("HowToPlayButton", pause, () => Swap(pausePanel, howToPlay));
		// Main menu and quit only set a confirm flag; the Yes button on the confirm panel raises
		// ConfirmEvent.
		Kit.Button("MainMenuButton", pause, menu.SetConfirmFlagToMainMenu);
		Kit.Button("QuitButton", pause, menu.SetConfirmFlagToQuit);
		Kit.Button("AudioBackButton", audioPanel.transform, () => Swap(audioPanel, pausePanel));

		var pages = new[] { Kit.Panel("How To Play Page 1", howToPlay.transform), Kit.Panel("How To Play Page 2", howToPlay.transform), Kit.Panel("How To Play Page 3", howToPlay.transform) };
		var howTo = Kit.Add<HowToPlayPanelController>(howToPlay, h => { h.Pages = pages; h.PageText = Kit.Text("How To Play Page Dots", howToPlay.transform); });
		// The page buttons step ChangePage by -1 or +1 through the three pages.
		Kit.Button("PreviousPageButton", howToPlay.transform, () => howTo.ChangePage(-1));
		Kit.Button("NextPageButton", howToPlay.transform, () => howTo.ChangePage(1));
		Kit.Button("HowToPlayBackButton", howToPlay.transform, () => Swap(howToPlay, pausePanel));

		Kit.Text("ConfirmQuestion", confirm.transform, true);
		var yes = confirm.AddComponent<ConfirmButtonBehavior>();
		Kit.Button("YesButton", confirm.transform, yes.ConfirmEvent);
		// No only swaps back to the pause panel.
		Kit.Button("NoButton", confirm.transform, () => Swap(confirm, pausePanel));
	}

	static GameObject Hint(string name, Transform parent)
	{
		GameObject hint = Kit.Text(name, parent, true).gameObject;
		hint.SetActive(false);
		return hint;
	}

	static void Swap(GameObject from, GameObject to)
	{
		// Deactivation runs first, so Swap(x, x) leaves x active.
		from.SetActive(false);
		to.SetActive(true);
	}
}

// The host's animation data: the amulet seal's "Seal" state summons the level's amulet as it starts
// when HasAmulet is set, as the state's animation event would.
public class SummonOnStateEnter : StateMachineBehaviour
{
	public GameObject Summon;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Static object.Equals: true only for a boxed true, so a null result summons nothing.
		if (Equals(animator.GetParameter("HasAmulet"), true))
		{
			// Spawned at the seal's position with no rotation and no parent.
			Object.Instantiate(Summon, animator.transform.position, Quaternion.identity);
		}
	}
}
