using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Scene 3 as the example builds it, driven by input lines: jobs 12 to 16 and 18 to 22, then the rules
// they rest on.
public class GameSceneTests : GameTest
{
	public GameSceneTests()
	{
		// The game seeds its randomness from the clock; a fixed seed makes the runs repeat.
		ScriptHub.GlobalSeed = 3;
	}

	// Sets the options as the menu does before it loads the game.
	static void Options(bool rewind, int difficulty = 0, int practiceLevel = 0)
	{
		SaveData.Instance.RewindEnabled = rewind;
		SaveData.Instance.Difficulty = difficulty;
		if (practiceLevel > 0)
		{
			SaveData.Instance.LevelsEntered[practiceLevel - 1] = true;
			SaveData.Instance.PracticeMode = true;
			SaveData.Instance.PracticeLevel = practiceLevel;
		}
	}

	// A field of the state line, e.g. State("score").
	string State(string field)
	{
		return Runner.StateLine().Split(' ').First(pair => pair.StartsWith(field + "=")).Substring(field.Length + 1);
	}

	int Number(string field)
	{
		return int.Parse(State(field), CultureInfo.InvariantCulture);
	}

	// Runs the line until the condition holds, at most the given number of times.
	void RunUntil(System.Func<bool> condition, string line, int times)
	{
		for (int i = 0; i < times && !condition(); ++i)
		{
			Run(line);
		}
		Assert.True(condition(), "not reached after " + times + " times " + line);
	}

	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	// The active copies of a prefab.
	static List<ScriptHub> Spawned(string prefabName)
	{
		return ScriptHub.AllScriptHubs.Where(h => h.name == prefabName + "(Clone)" && h.IsActive).ToList();
	}

	// Spawns a level's prefab as the level scripts do, from the level manager's hub.
	static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		return ScriptHub.LevelManagerObject.GetComponent<ScriptHub>().Spawn(prefab, position);
	}

	static T Level<T>(int number) where T : LevelScript
	{
		return (T)ScriptHub.LevelManager.Levels[number - 1];
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
	}

	static Transform Ship
	{
		get { return ScriptHub.PlayerShip.transform; }
	}

	static bool ShipIsActive
	{
		get { return ScriptHub.PlayerShip.GetComponent<ScriptHub>().IsActive; }
	}

	[Fact]
	public void RunThroughTheFiveLevelsReachesTheCreditsWithTheScoreItMade()
	{
		Options(rewind: false);
		Start(3);
		Run("wait 130", "press LeftShift G");
		var bar = Find("Boss HP Bar").GetComponent<BossHPBarManager>();
		var levels = new List<string> { "1" };
		var beaten = new HashSet<string>();
		bool feverSeen = false;
		// Shoots through levels 1 to 4 and the waves of level 5; the last boss is left alone.
		while (State("level") != "5" || Number("levelFrame") < 7300)
		{
			Run("hold Shoot 50");
			if (levels.Last() != State("level"))
			{
				levels.Add(State("level"));
			}
			ScriptHub boss = Spawned("Level " + State("level") + " Boss").FirstOrDefault();
			var common = boss == null ? null : boss.GetComponent<CommonBossBehavior>();
			if (boss != null && bar.HPBarBorder.activeSelf)
			{
				Assert.Equal(Number("bossHP") / (float)common.MaxHPOfEachPhase.Sum(), bar.HPBar.fillAmount, 3);
			}
			else if (boss != null && common.PhaseNumber == common.MaxHPOfEachPhase.Length - 1 && boss.FrameNumber < common.TimeLimit)
			{
				// Its last phase shot down before its time limit, the boss leaves with its bar hidden.
				beaten.Add(State("level"));
			}
			feverSeen |= PlayerDataManager.FeverValue > 0;
		}
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, levels);
		Assert.Equal(new[] { "1", "2", "3", "4" }, beaten.OrderBy(l => l));
		Assert.True(feverSeen);
		// Each level's mission progress shows once; a finished one does not come back in a later level.
		var missions = Output.ToString().Split('\n').Where(l => l.StartsWith("[Text] Progress Mission Text: ")).ToList();
		Assert.Equal(missions.Distinct(), missions);

		// The last boss, not shot, stays whole until its time limit, then leaves and the game is cleared.
		Run("wait 3650");
		Assert.Equal(1700, Number("bossHP"));
		Run("wait 800");
		Assert.Contains("[Scene] 2", Output.ToString());
		Assert.Equal(StaticGameSettings.ClearStateEnum.NormalEnding, StaticGameSettings.ClearState);
		Assert.Equal(Number("score"), StaticGameSettings.PlayerScore);
		// More than the five bosses' scores.
		Assert.True(StaticGameSettings.PlayerScore > 200000);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AnEnemyDiesAfterItsMaxHPGivesItsScoreAndDropsCoinsThatFillFever()
	{
		Start(3);
		Run("wait 130");
		var enemy = Spawn(Level<Level1>(1).Wave1Enemy, new Vector3(0, 0, 20)).GetComponent<CommonEnemyBehavior>();
		var hp = new List<int>();
		for (int i = 0; i < 100 && enemy.GetComponent<ScriptHub>().IsActive; ++i)
		{
			Run("hold Shoot 1");
			hp.Add(enemy.CurrentHP);
		}
		// Two bullets of damage 1 a volley: its 4 HP last two volleys.
		Assert.Equal(new[] { 4, 2, 0 }, hp.SkipWhile(h => h == 0).Distinct());
		Assert.Equal(100, Number("score"));
		Assert.Equal(2, Spawned("Small Coin").Count);
		Assert.Equal("0.00", State("fever"));
		Run("wait 400");
		Assert.Empty(Spawned("Small Coin"));
		Assert.Equal(120, Number("score"));
		Assert.Equal("0.04", State("fever"));
		Assert.Empty(Errors);
	}

	// Items dropped where the ship is, as enemies drop them: under the ship's plane.
	static void Drop(ItemType type, int count = 1)
	{
		for (int i = 0; i < count; ++i)
		{
			ScriptHub.PlayerShip.GetComponent<ScriptHub>().DropItem(type);
		}
	}

	[Fact]
	public void PickedUpItemsGiveALifeABombPowerAndTheLevelsMedal()
	{
		Start(3);
		Run("wait 130");
		Drop(ItemType.Life);
		Drop(ItemType.Bomb);
		Drop(ItemType.PowerUp);
		Drop(ItemType.Medal);
		Run("wait 2");
		Assert.Equal(4, Number("lives"));
		Assert.Equal(4, Number("bombs"));
		Assert.Equal(1, Number("power"));
		Assert.Equal("10000", State("medals"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void FullFeverFiresFeverBulletsTakesNoMoreCoinsAndDrains()
	{
		Start(3);
		Run("wait 130");
		var feverBar = Find("Fever Bar").GetComponent<FeverBarManager>();
		Drop(ItemType.LargeCoin, 9);
		Run("wait 2");
		Assert.Equal("0.90", State("fever"));
		Assert.Equal(900, Number("score"));
		Assert.False(PlayerDataManager.IsInFever);
		Drop(ItemType.LargeCoin, 2);
		Run("wait 1");
		Assert.Equal("1.00", State("fever"));
		Assert.True(PlayerDataManager.IsInFever);
		Run("hold Shoot 10");
		Assert.True(feverBar.FeverTextActivated.enabled);
		Assert.False(feverBar.FeverText.enabled);
		Assert.Equal(4, Spawned("Player Fever Bullet").Count);
		Assert.Empty(Spawned("Player Bullet"));
		Drop(ItemType.LargeCoin);
		Run("wait 1");
		Assert.Equal(1200, Number("score"));
		Assert.Equal("0.89", State("fever"));
		Run("wait 89", "hold Shoot 10");
		Assert.Equal("0.00", State("fever"));
		Assert.False(PlayerDataManager.IsInFever);
		Assert.Equal(4, Spawned("Player Bullet").Count);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BossFightsItsPhasesWithTheHPBarAndLeavesAtItsTimeLimit()
	{
		Start(3);
		Run("wait 130", "press LeftShift G");
		var bar = Find("Boss HP Bar").GetComponent<BossHPBarManager>();
		GameObject prefab = Level<Level1>(1).Boss;

		// Shot, it goes through its two phases; the bar fills as it enters and counts down both.
		var boss = Spawn(prefab, new Vector3(0, 0, 20)).GetComponent<CommonBossBehavior>();
		Run("wait 61");
		Assert.True(bar.HPBarBorder.activeSelf);
		Assert.InRange(Number("bossHP"), 300, 400);
		// One divider between the two phases.
		Assert.Single(bar.HPBar.GetComponentsInChildren<UnityEngine.UI.Image>().Skip(1));
		Run("wait 70");
		Assert.Equal(700, Number("bossHP"));
		RunUntil(() => boss.PhaseNumber == 1, "hold Shoot 10", 100);
		Assert.Equal(400, Number("bossHP"));
		Assert.Equal(400 / 700f, bar.HPBar.fillAmount, 3);
		int score = Number("score");
		RunUntil(() => !bar.HPBarBorder.activeSelf, "hold Shoot 10", 200);
		Assert.True(Number("score") >= score + 20000);
		// Its defeat bans rewinding until the next level starts.
		Run("hold Rewind 10");
		Assert.Equal("False", State("rewinding"));
		RunUntil(() => !boss.GetComponent<ScriptHub>().IsActive, "wait 10", 40);

		// Left alone, it stays whole until its time limit, then leaves as if beaten.
		boss = Spawn(prefab, new Vector3(0, 0, 20)).GetComponent<CommonBossBehavior>();
		Run("wait 3590");
		Assert.Equal(700, Number("bossHP"));
		score = Number("score");
		Run("wait 20");
		Assert.False(bar.HPBarBorder.activeSelf);
		Assert.True(Number("score") >= score + 20000);
		Run("wait 260");
		Assert.False(boss.GetComponent<ScriptHub>().IsActive);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BombKillsAndClearsShakesTheCameraAndWaitsForItsCooldown()
	{
		Start(3);
		Run("wait 200");
		Assert.Null(Find("Shield"));
		var enemy = Spawn(Level<Level2>(2).Wave4Enemy1, new Vector3(0, 0, 4)).GetComponent<CommonEnemyBehavior>();
		Run("wait 125");
		Assert.True(ScriptHub.EnemyBulletCount > 0);
		Transform camera = Find("Main Camera").transform;
		Vector3 still = camera.position;

		Run("press Bomb", "wait 1");
		Assert.Equal(2, Number("bombs"));
		Assert.NotNull(Find("Shield"));
		// It explodes 30 frames after it is thrown, shaking the camera; a second bomb waits its cooldown.
		Run("wait 31");
		Assert.NotEqual(still, camera.position);
		Run("press Bomb");
		Assert.Equal(2, Number("bombs"));
		Run("wait 66");
		Assert.False(enemy.GetComponent<ScriptHub>().IsActive);
		Assert.Equal(1500, Number("score"));
		Assert.Equal(0, ScriptHub.EnemyBulletCount);
		Run("wait 30");
		Assert.Equal(still, camera.position);
		Run("press Bomb");
		Assert.Equal(1, Number("bombs"));
		Run("wait 180");
		Assert.NotNull(Find("Shield"));
		Run("wait 1");
		Assert.Null(Find("Shield"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void ShipMovesInEightDirectionsWithinItsBoundaryAndFiresEveryFiveFrames()
	{
		// Practice at level 3 starts with power 2: the two top satellites fire too.
		Options(rewind: true, practiceLevel: 3);
		Start(3);
		Run("wait 10", "hold Horizontal 4");
		Near(new Vector3(1, 0, -10), Ship.position);
		Run("hold Horizontal=1 Vertical=0.3 4", "hold Horizontal=-1 Slow 10");
		Near(new Vector3(1, 0, -10), Ship.position);
		Run("hold Horizontal Vertical 4");
		Near(new Vector3(1 + 0.7071f, 0, -10 + 0.7071f), Ship.position);
		Run("hold Horizontal Vertical=-1 100");
		Near(new Vector3(12, 0, -14), Ship.position);

		Assert.True(Find("Satellite Left Top").GetComponent<MeshRenderer>().enabled);
		Assert.False(Find("Satellite Left Bottom").GetComponent<MeshRenderer>().enabled);
		Run("hold Shoot 25");
		Assert.Equal(30, Spawned("Player Bullet").Count);
		// Bullets leaving the game boundary are taken out.
		Run("wait 50");
		Assert.Empty(Spawned("Player Bullet"));
		Assert.Empty(Errors);
	}

	// What the mission's chests hold, from left to right.
	static List<DropSetupStruct> ChestDrops()
	{
		return Spawned("Chest").OrderBy(c => c.transform.position.x).Select(c => c.GetComponent<CommonEnemyBehavior>().Drops).ToList();
	}

	[Fact]
	public void MissionSucceedsAndItsChestsGiveAMedalALifeAPowerUpAndCoins()
	{
		Options(rewind: true, practiceLevel: 2);
		Start(3);
		Run("wait 130");
		// Level 2's mission enemy stops on its way in and circles the centre from there.
		Transform enemy = Spawn(Level<Level2>(2).MissionEnemy, new Vector3(0, 0, 19)).transform;
		// Into the circle at the centre before the mission starts; god mode keeps the ship there.
		Run("press LeftShift G", "hold Vertical 40", "wait 80");
		Assert.InRange(enemy.position.z, 8f, 9f);
		Run("wait 3292");
		// The circle blinks as the mission object comes, its glow with it.
		Assert.False(Find("Mission Circle Glow").GetComponent<SpriteRenderer>().enabled);
		Run("wait 30");
		Assert.True(Find("Mission Circle Glow").GetComponent<SpriteRenderer>().enabled);
		Run("wait 348");
		Assert.Contains("[Text] Mission Text: Stay inside the circle", Output.ToString());
		Assert.Contains("[Text] Progress Text: Inside the circle", Output.ToString());
		Assert.Empty(Spawned("Chest"));
		Run("wait 1200");
		List<DropSetupStruct> drops = ChestDrops();
		Assert.Equal(4, drops.Count);
		Assert.True(drops[0].Medal);
		Assert.True(drops[1].Life);
		Assert.True(drops[2].PowerUp);
		Assert.Equal(new[] { 2, 10 }, new[] { drops[3].LargeCoin, drops[3].SmallCoin });
		Assert.Equal("successEffect", Find("Success Effect").GetComponent<Animator>().CurrentStateName);
		// The mission over, a bomb no longer fails it.
		Run("press Bomb", "wait 1");
		Assert.Equal("Hidden", Find("Failed Effect").GetComponent<Animator>().CurrentStateName);
		// The medal chest shot open, its medal is drawn to the ship.
		Run("hold Horizontal=-1 30", "hold Shoot 150", "wait 200");
		Assert.Equal("01000", State("medals"));
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData("hold Vertical=-1 40")]
	[InlineData("press Bomb")]
	[InlineData("hold Rewind 10\nwait 1\npress Shoot")]
	public void MissionFailsOnLeavingTheCircleABombOrARewindAndLeavesTwoChests(string failing)
	{
		Options(rewind: true, practiceLevel: 2);
		Start(3);
		Run("wait 130", "press LeftShift G", "hold Vertical 40", "wait 3800");
		Run(failing.Split('\n'));
		Run("wait 20");
		List<DropSetupStruct> drops = ChestDrops();
		Assert.Equal(2, drops.Count);
		Assert.True(drops[0].Bomb);
		Assert.True(drops[1].PowerUp);
		Assert.Equal("failedEffect", Find("Failed Effect").GetComponent<Animator>().CurrentStateName);
		Assert.Empty(Errors);
	}

	// The pad vibrates on a bomb's blast, stops when its time is up and on pause, and not when off.
	[Fact]
	public void PadVibratesOnABlastAndStopsWhenItsTimeIsUpOrOnPause()
	{
		var pad = XInputDotNetPure.PlayerIndex.One;
		Options(rewind: false);
		Start(3);
		// The bomb blasts 30 frames after its first update, the frame after it is thrown.
		Run("pad on", "wait 130", "press Bomb", "wait 30");
		Assert.Equal(0, XInputDotNetPure.GamePad.GetVibration(pad));
		Run("wait 1");
		Assert.Equal(0.5f, XInputDotNetPure.GamePad.GetVibration(pad));
		Run("wait 13");
		Assert.Equal(0, XInputDotNetPure.GamePad.GetVibration(pad));
		Run("wait 120", "press Bomb", "wait 31");
		Assert.Equal(0.5f, XInputDotNetPure.GamePad.GetVibration(pad));
		Run("press Pause");
		Assert.Equal(0, XInputDotNetPure.GamePad.GetVibration(pad));

		SaveData.Instance.VibrateGamepad = false;
		Start(3);
		Run("pad on", "wait 130", "press Bomb", "wait 31");
		Assert.Equal(0, XInputDotNetPure.GamePad.GetVibration(pad));
		Assert.Empty(Errors);
	}

	[Fact]
	public void LosingTheLastLifeWithoutRewindEndsTheGameAndReturnsToTheMenu()
	{
		// Hardcore gives one life; the first wave of level 2 flies along z = 8.
		Options(rewind: false, difficulty: 1, practiceLevel: 2);
		Start(3);
		Run("pad on", "wait 130", "hold Vertical 72");
		RunUntil(() => Number("lives") == 0, "wait 1", 400);
		Run("pad off");
		Assert.False(ShipIsActive);
		Assert.NotNull(Find("Explosion(Clone)"));
		Assert.Contains("[GamePad] One vibration 0.8 0.8", Output.ToString());
		// Respawn after RespawnTime at the start, invincible, with the screen cleared.
		Run("wait 60");
		Assert.False(ShipIsActive);
		Run("wait 1");
		Assert.True(ShipIsActive);
		Near(new Vector3(0, 0, -10), Ship.position);
		Assert.Single(Spawned("Screen Cleaner"));
		Run("wait 1");
		Assert.NotNull(Find("Shield"));

		// Back into the line while still invincible, until the last life is lost.
		Run("hold Vertical 72");
		RunUntil(() => Number("lives") == -1, "wait 1", 400);
		var music = Find("LevelManager").GetComponent<AudioSource>();
		Run("wait 60");
		Assert.Equal("Level 2 Music", music.clip.name);
		Run("wait 1");
		Assert.Equal("Game Over", music.clip.name);
		Assert.Equal("False", State("paused"));
		Run("wait 180");
		Assert.DoesNotContain("[Scene] 1", Output.ToString());
		Run("wait 1");
		Assert.Contains("[Scene] 1", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void LosingTheLastLifeWithRewindWaitsThenRewindGoesBackAndBombEndsTheGame()
	{
		Options(rewind: true, difficulty: 1, practiceLevel: 2);
		Start(3);
		Run("wait 130", "hold Vertical 72");
		RunUntil(() => Number("lives") == 0, "wait 1", 400);
		Run("wait 61", "hold Vertical 72");
		RunUntil(() => Number("lives") == -1, "wait 1", 400);
		Run("wait 61");
		int frame = Number("levelFrame");
		Run("wait 100");
		Assert.Equal("True", State("paused"));
		Assert.Equal(frame, Number("levelFrame"));
		Assert.NotNull(Find("RewindHint"));
		Assert.NotNull(Find("EndGameHint"));

		Run("hold Rewind 70", "wait 1");
		Assert.Equal(0, Number("lives"));
		Assert.True(ShipIsActive);
		Run("press Shoot");
		Assert.Equal("False", State("paused"));
		RunUntil(() => Number("lives") == -1, "wait 1", 400);
		Run("wait 61", "press Bomb", "wait 179");
		Assert.DoesNotContain("[Scene] 1", Output.ToString());
		Run("wait 1");
		Assert.Contains("[Scene] 1", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void RewindTakesTheGameBackLessThePenaltyThenPausesUntilShoot()
	{
		Start(3);
		Run("wait 130", "hold Shoot 471");
		int score = Number("score");
		Assert.True(score > 0);
		var enemies = Spawned("Level 1 Wave 1 Enemy").Select(e => (e, e.transform.position, e.GetComponent<CommonEnemyBehavior>().CurrentHP)).ToList();
		Vector3 ship = Ship.position;
		Drop(ItemType.Medal);
		Run("hold Shoot Horizontal=1 119");
		Assert.True(Number("score") > score);
		Assert.Equal("10000", State("medals"));
		int penalty = Number("score") / 10;
		Assert.Contains(Spawned("Level 1 Wave 1 Enemy"), e => enemies.All(x => x.Item1 != e));

		// Rewinding 120 frames takes the frame number 120 back, to the state at the end of the frame after.
		Run("hold Rewind 120");
		Assert.Equal("True", State("rewinding"));
		Assert.Equal(600, Number("levelFrame"));
		Assert.Equal(score - penalty, Number("score"));
		Assert.Equal("00000", State("medals"));
		Assert.Equal(enemies.Select(e => e.Item1), Spawned("Level 1 Wave 1 Enemy").OrderBy(e => enemies.FindIndex(x => x.Item1 == e)));
		foreach (var (enemy, position, hp) in enemies)
		{
			Near(position, enemy.transform.position);
			Assert.Equal(hp, enemy.GetComponent<CommonEnemyBehavior>().CurrentHP);
		}
		Near(ship, Ship.position);
		Assert.True(Find("Main Camera").GetComponent<MotionBlur>().enabled);

		Run("wait 10");
		Assert.Equal("True", State("paused"));
		Assert.Equal("False", State("rewinding"));
		Assert.Equal(600, Number("levelFrame"));
		Assert.NotNull(Find("ContinueHint"));
		Assert.NotNull(Find("RewindMoreHint"));
		Assert.False(Find("Main Camera").GetComponent<MotionBlur>().enabled);
		Run("press Shoot", "wait 5");
		Assert.Equal("False", State("paused"));
		Assert.Equal(605, Number("levelFrame"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void RewindStopsByItselfAtTheLevelStartOrWhenItsHistoryRunsOut()
	{
		Start(3);
		Run("wait 230", "hold Rewind 400");
		Assert.Equal("True", State("paused"));
		Assert.Equal(0, Number("levelFrame"));
		Assert.Null(Find("RewindMoreHint"));
		Assert.NotNull(Find("ContinueHint"));
		Run("press Rewind", "wait 5");
		Assert.Equal("True", State("paused"));
		Run("press Shoot", "wait 5");
		Assert.Equal(5, Number("levelFrame"));
		// A shooter's bullets leave the screen and come back with the rewind, god mode on; the count
		// follows them.
		Spawn(Level<Level2>(2).Wave4Enemy1, new Vector3(0, 0, 4));
		// The history holds 300 frames.
		Run("press LeftShift G", "wait 524", "hold Rewind 400");
		Assert.Equal("True", State("paused"));
		Assert.Equal(230, Number("levelFrame"));
		Assert.Equal(ScriptHub.AllScriptHubs.Count(h => h.gameObject.activeInHierarchy && h.IsActive && h.GetComponent<CommonEnemyBulletBehavior>() != null), ScriptHub.EnemyBulletCount);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PauseWaitsForTheGameToFlowAndTheConfirmPanelGoesBackOrQuits()
	{
		Start(3);
		// During the entry animation the game is idle: no pause, though the sound stops with the focus.
		Run("wait 10", "press Pause", "focus off");
		Assert.Equal("False", State("paused"));
		Assert.True(AudioListener.pause);
		Run("focus on", "wait 120", "press Pause");
		Assert.False(AudioListener.pause);
		Assert.Equal("True", State("paused"));
		Run("click HowToPlayButton", "click PreviousPageButton");
		Assert.Contains("[Text] How To Play Page Dots: ○○●", Output.ToString());
		Run("click HowToPlayBackButton", "click QuitButton");
		Assert.Null(Find("Pause Panel"));
		Run("click NoButton");
		Assert.NotNull(Find("Pause Panel"));
		Assert.Null(Find("Confirm Panel"));
		Run("click QuitButton", "click YesButton");
		Assert.Contains("[Application] Quit", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void PracticeStartsAtTheChosenLevelWithItsPowerAndRecordsNoReplay()
	{
		Options(rewind: false, practiceLevel: 3);
		Start(3);
		Run("wait 10");
		Assert.Equal("3", State("level"));
		Assert.Equal(2, Number("power"));
		Run("wait 130", "press Pause", "click MainMenuButton", "click YesButton", "wait 1");
		Assert.Null(PlayerController.StaticInputRecord.inputRecord);
		// The pause menu's main menu goes straight to the menu, past the title, with no key pressed.
		Run("wait 2");
		Assert.NotNull(Find("StartButton"));
		Assert.False(StaticGameSettings.SkipTitleScreen);
		// Out of practice the run is recorded, level by level.
		SaveData.Instance.PracticeMode = false;
		Start(3);
		Run("wait 140");
		int frames = Number("levelFrame");
		Run("press Pause", "click MainMenuButton", "click YesButton", "wait 1");
		Assert.Equal(frames, PlayerController.StaticInputRecord.inputRecord.Single().Count);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ClearingWithEveryMedalReachesTheCreditsWithTheTrueEnding()
	{
		Options(rewind: false, practiceLevel: 5);
		Start(3);
		Run("pad on", "wait 130", "press LeftShift G", "press LeftShift M");
		Assert.Equal("11111", State("medals"));
		RunUntil(() => Find("Aether Amulet") != null, "hold Shoot 10", 1500);
		Assert.Equal("Aether Amulet Effect(Clone)", Find("Amulet Summon(Clone)").transform.GetChild(0).name);
		RunUntil(() => State("scene") == "2", "hold Shoot 10", 30);
		Assert.Equal(StaticGameSettings.ClearStateEnum.TrueEnding, StaticGameSettings.ClearState);
		Assert.Equal(Number("score"), StaticGameSettings.PlayerScore);
		// The boss's blast still shakes the pad as the credits load; the scene change stops it.
		Assert.Contains("[GamePad] One vibration 0.8 0.8", Output.ToString());
		Assert.Equal(0, XInputDotNetPure.GamePad.GetVibration(XInputDotNetPure.PlayerIndex.One));
		Assert.Empty(Errors);
	}

	[Fact]
	public void DebugKeysGiveGodModeEveryMedalAMillionAndTheDebugInfo()
	{
		Start(3);
		Run("wait 200", "press LeftShift M", "press LeftShift S");
		Assert.Equal("11111", State("medals"));
		Assert.Equal(1000000, Number("score"));
		Run("press LeftShift D", "wait 1");
		Assert.Contains(" FPS | 0 bullets | ", Output.ToString().Split('\n').Last(l => l.StartsWith("[Text] Debug Info: ")));
		Run("press LeftShift D", "wait 1");
		Assert.Equal("", Find("Debug Info").GetComponent<UnityEngine.UI.Text>().text);

		Run("press LeftShift G", "wait 1");
		Assert.Equal(true, Find("Ship").GetComponent<Animator>().GetParameter("FeverMode"));
		Spawn(Level<Level1>(1).MissionEnemy, Ship.position);
		Run("wait 5");
		Assert.Equal(3, Number("lives"));
		Run("press LeftShift G");
		Spawn(Level<Level1>(1).MissionEnemy, Ship.position);
		Run("wait 5");
		Assert.Equal(2, Number("lives"));
		Assert.Empty(Errors);
	}

	// Positions and rotations of an object and all below it.
	static string Pose(Transform transform)
	{
		string pose = transform.position + "" + transform.rotation;
		foreach (Transform child in transform)
		{
			pose += Pose(child);
		}
		return pose;
	}

	[Fact]
	public void EachLevelShowsItsOwnBackgroundWithItsEffectsRunning()
	{
		string[] backgrounds = { "Level 1 Terrain", "Level 2 Terrain", "Level 3 Terrain", "Level 4 Terrain", "Level 5 Starfield" };
		for (int level = 1; level <= 5; ++level)
		{
			Options(rewind: true, practiceLevel: level);
			Start(3);
			Run("wait 50");
			Assert.Equal(new[] { level }, Enumerable.Range(1, 5).Where(l => Find(backgrounds[l - 1]) != null));
			Transform background = Find(backgrounds[level - 1]).transform;
			string pose = Pose(background);
			string spin = Pose(Find("Shield").transform);
			Vector2 highlight = Find("Fever Highlight").GetComponent<RectTransform>().anchorMin;
			Run("wait 25");
			if (level == 4)
			{
				// Lava erupts on the level 4 terrain every 60 frames, for half a second.
				Assert.Equal(1, Find("Lava").transform.childCount);
			}
			Assert.NotEqual(spin, Pose(Find("Shield").transform));
			Assert.NotEqual(highlight, Find("Fever Highlight").GetComponent<RectTransform>().anchorMin);
			Assert.Equal(new Vector3(460, 460, 0), Find("Side Panel").transform.localPosition);
			Assert.True(level == 3 ? Find("Snow(Clone)") != null : pose != Pose(background));
		}
		Assert.True(Find("Planet").GetComponent<GlowControl>().currIntensity > 0);
		// A galaxy of a thousand stars draws a few from the far tail of its spread; none is lost.
		var galaxy = Kit.Obj("Galaxy").AddComponent<MeshFilter>();
		Kit.Add<StarryGalaxy>(galaxy.gameObject, g => { g.numStars = 1000; g.starColors = new[] { Color.white }; });
		Run("wait 1");
		Assert.DoesNotContain(galaxy.mesh.vertices, v => float.IsNaN(v.y));
		// The level 4 terrain carries its gold source under the ship, which then drops coins.
		Options(rewind: true, practiceLevel: 4);
		Start(3);
		Run("wait 10", "press LeftShift G");
		ParticleSystem gold = Find("Gold Source").GetComponent<ParticleSystem>();
		RunUntil(() => gold.emission.rate == 50, "wait 1", 2000);
		Assert.InRange(Number("levelFrame"), 1650, 1970);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LevelMusicLoopsBetweenItsPoints()
	{
		Start(3);
		var music = Find("LevelManager").GetComponent<AudioSource>();
		Run("wait 130", "press LeftShift G", "wait 5800");
		Assert.Equal("Level 1 Music", music.clip.name);
		Assert.InRange(music.time, 98, 100);
		Run("wait 120");
		Assert.InRange(music.time, 8, 10);
		Assert.True(music.isPlaying);
		Assert.Empty(Errors);
	}
}
