using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Scenes 2 and 4, the replays and attract mode: the leaderboard after a clear, credits from the menu,
// saving the recorded run and playing it back, the built-in replay when the title is left idle.
public class CreditsReplayTests : GameTest
{
	static int Scene
	{
		get { return SceneManager.GetActiveScene().buildIndex; }
	}

	static int LevelFrame
	{
		// The frame counted by the player ship's hub; playback is stepped until it reaches the
		// frame where the recorded run stopped.
		get { return ScriptHub.PlayerShip.GetComponent<ScriptHub>().FrameNumber; }
	}
	/// <summary>
	/// Opens the credits directly, in the state a normal clear leaves, with the given score.
	/// </summary>
	void Clear(int score)
	{
		StaticGameSettings.ClearState = StaticGameSettings.ClearStateEnum.NormalEnding;
		StaticGameSettings.PlayerScore = score;
		Start(StaticGameSettings.SceneNumber_Credits);
	}

	[Fact]
	public void AClearEntersTheLeaderboardAndTheCreditsWaitForTheName()
	{
		Clear(8500);
		Run("wait 1");
		// 8500 ranks third. It is marked in red and saved at once under "???", before any name is
		// typed.
		Assert.Contains("[Text] Names1to5: DorteDex | Panda | <color=red>??? | </color>Panda", Output.ToString());
		Assert.Equal("???", ReloadedSave().HighScores[2].name);

		// While the name is still to be entered, neither Pause nor 1500 frames leave the credits.
		Run("press Pause", "wait 1500");
		Assert.Equal(StaticGameSettings.SceneNumber_Credits, Scene);

		Run("type NameField Ace", "click OKButton");
		Assert.Contains("[Text] Names1to5: DorteDex | Panda | <color=red>Ace | </color>Panda", Output.ToString());
		SaveData.HighScoreEntry entry = ReloadedSave().HighScores[2];
		Assert.Equal("Ace", entry.name);
		Assert.Equal(8500, entry.score);

		// Once the name is in, Pause moves on to scene 4.
		Run("press Pause", "wait 2");
		Assert.Contains("[Scene] 4", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void ATieRanksAboveTheOlderScoreTheTenthDropsOffAndAnEmptyNameIsTheDefault()
	{
		Clear(9000);
		// The trailing space types an empty name, which is saved as SaveData.DefaultName.
		Run("wait 1", "type NameField ", "click OKButton");
		SaveData.HighScoreEntry[] board = ReloadedSave().HighScores;
		Assert.Equal(new[] { "DorteDex", SaveData.DefaultName, SaveData.DefaultName }, board.Take(3).Select(e => e.name));
		// The board still holds ten entries after 9000 is inserted, so the former last entry is
		// gone.
		Assert.Equal(new[] { 1000000, 9000, 9000, 8000, 7000, 6000, 5000, 4000, 3000, 2000 }, board.Select(e => e.score));
	}

	void EnterMenu()
	{
		Start(StaticGameSettings.SceneNumber_MainMenu);
		// Two frames at the title, a key, then 40 frames for the main menu to open.
		Run("wait 2", "press Space", "wait 40");
	}

	[Fact]
	public void CreditsFromTheMenuShowNoEndingAndNoLeaderboardEntryThenGoOn()
	{
		EnterMenu();
		Run("click CreditsButton", "wait 2");
		Assert.Equal(StaticGameSettings.SceneNumber_Credits, Scene);
		Assert.False(GameObject.Find("NormalEndingText").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.False(GameObject.Find("TrueEndingText").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.Null(GameObject.Find("NameField"));
		Assert.DoesNotContain("<color=red>", Output.ToString());
		// Credits started from the menu move on to scene 4 by themselves within 1270 more frames.
		Run("wait 1270");
		Assert.Contains("[Scene] 4", Output.ToString());
	}

	[Fact]
	public void TheReplayListFiltersByPrefixPlaysOnlyOneMatchAndShowsWhyAFileCannotBeOpened()
	{
		foreach (string name in new[] { "Run1", "run2", "boss" })
		{
			// Empty files are enough to be listed. The filter matches the prefix regardless of
			// case, so "RU" lists Run1 and run2 but not boss.
			File.WriteAllText(Path.Combine(StaticGameSettings.ReplayFolder(), name + ".rep"), "");
		}
		EnterMenu();
		Run("click ReplayButton", "type ReplayName RU");
		Assert.Contains("[Text] ReplayList: Run1 | run2 | ", Output.ToString());
		// With two matches, none is chosen and the play button stays not interactable.
		Run("click PlayReplay");
		Assert.Contains("[Host] PlayReplay is not interactable", Output.ToString());

		Run("type ReplayName b");
		Assert.EndsWith("[Text] ReplayList: boss | ", Output.ToString().TrimEnd('\n', '\r'));
		// The file is still listed but is gone from disk, so playing it shows the error and the
		// panel stays open.
		File.Delete(Path.Combine(StaticGameSettings.ReplayFolder(), "boss.rep"));
		Run("click PlayReplay");
		Assert.Contains("[Text] ReplayError: Cannot open", Output.ToString());
		Assert.NotNull(GameObject.Find("LoadReplayPanel"));
		// A file that opens but holds no replay is refused the same way, and the menu stays.
		File.WriteAllText(Path.Combine(StaticGameSettings.ReplayFolder(), "boss.rep"), "not a replay");
		Run("click PlayReplay", "wait 60");
		Assert.Equal(1, Scene);
		Assert.NotNull(GameObject.Find("LoadReplayPanel"));
	}

	[Fact]
	public void TheRecordedRunIsSavedAsAReplayAndNothingRecordedSkipsToTheMenu()
	{
		// With nothing recorded yet, the save-replay scene goes straight to scene 1.
		Start(StaticGameSettings.SceneNumber_SaveReplay);
		Run("wait 2");
		Assert.Contains("[Scene] 1", Output.ToString());

		SaveData.Instance.RewindEnabled = false;
		Start(StaticGameSettings.SceneNumber_Game);
		Run("hold Shoot 60");
		Start(StaticGameSettings.SceneNumber_SaveReplay);
		Run("wait 2");
		Assert.Equal(StaticGameSettings.SceneNumber_SaveReplay, Scene);
		// Without a name, the save button stays not interactable.
		Run("click SaveReplayButton");
		Assert.Contains("[Host] SaveReplayButton is not interactable", Output.ToString());

		Run("type ReplayNameField run1", "click SaveReplayButton", "wait 1");
		Assert.True(File.Exists(Path.Combine(StaticGameSettings.ReplayFolder(), "run1.rep")));
		Assert.Equal(StaticGameSettings.SceneNumber_MainMenu, Scene);
	}

	[Fact]
	public void APlayedBackReplayMakesTheSameScoreAtTheSameFrame()
	{
		SaveData.Instance.RewindEnabled = false;
		EnterMenu();
		Run("click StartButton", "wait 40", "hold Shoot Horizontal=-1 300", "hold Shoot Horizontal=1 400", "hold Shoot Slow 300", "press Bomb", "hold Shoot 200");
		int frame = LevelFrame, score = PlayerDataManager.PlayerScore, lives = PlayerDataManager.PlayerLives;
		Vector3 ship = ScriptHub.PlayerShip.transform.position;
		Assert.True(score > 0);
		Start(StaticGameSettings.SceneNumber_SaveReplay);
		Run("type ReplayNameField run", "click SaveReplayButton", "wait 1");

		// These settings are changed before playback; the replay runs with its own, so Difficulty
		// reads 0 at the end.
		SaveData.Instance.Difficulty = 1;
		SaveData.Instance.PracticeMode = true;
		Run("wait 1", "press Space", "wait 40", "click ReplayButton", "type ReplayName run", "click PlayReplay", "wait 40");
		Assert.Equal(StaticGameSettings.SceneNumber_Game, Scene);
		Assert.True(StaticGameSettings.IsReplaying);
		// Stepping one frame at a time compares the state at exactly the recorded frame.
		while (LevelFrame < frame)
		{
			Run("wait 1");
		}
		Assert.Equal(score, PlayerDataManager.PlayerScore);
		Assert.Equal(lives, PlayerDataManager.PlayerLives);
		Assert.Equal(ship, ScriptHub.PlayerShip.transform.position);
		Assert.Equal(0, SaveData.Instance.Difficulty);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TheIdleTitlePlaysTheBuiltInReplayUntilAKeyOrItsTimeIsUp()
	{
		int raised = 0;
		TitleScreenAnimationBehavior.VoidDelegate count = () => ++raised;
		TitleScreenAnimationBehavior.AttractTimeElapsedEvent += count;
		Start(StaticGameSettings.SceneNumber_MainMenu);
		// No attract event after 1195 idle frames; by 1260 frames the game scene is running and
		// the event has fired once.
		Run("wait 1195");
		Assert.Equal(0, raised);
		Run("wait 65");
		Assert.Equal(StaticGameSettings.SceneNumber_Game, Scene);
		Assert.Equal(1, raised);
		Assert.True(StaticGameSettings.AttractMode);
		Assert.False(SaveData.Instance.RewindEnabled);
		Assert.Equal(PlayerController.RecordModeEnum.Replay, ScriptHub.PlayerShip.GetComponent<PlayerController>().RecordMode);
		Run("wait 900");
		Assert.True(PlayerDataManager.PlayerScore > 0);
		Assert.Equal(1, raised);
		// The event is static, so the handler is removed before it can outlive this test.
		TitleScreenAnimationBehavior.AttractTimeElapsedEvent -= count;
		Run("press Space", "wait 1");
		Assert.Equal(StaticGameSettings.SceneNumber_MainMenu, Scene);
		// A key during attract play returns to the title, not to the open main menu.
		Assert.Null(GameObject.Find("MainMenu"));

		while (Scene != StaticGameSettings.SceneNumber_Game)
		{
			Run("wait 1");
		}
		// Attract play lasts 3600 frames, and the next frame returns to the menu.
		Run("wait 3600");
		Assert.Equal(StaticGameSettings.SceneNumber_Game, Scene);
		Run("wait 1");
		Assert.Equal(StaticGameSettings.SceneNumber_MainMenu, Scene);
		Assert.Empty(Errors);
	}
}
