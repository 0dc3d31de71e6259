using System.IO;
using System.Linq;
using Xunit;

// Scenes 2 and 4: the leaderboard after a clear, saving the recorded run as a replay.
public class CreditsReplayTests : GameTest
{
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
		Assert.Contains("[Text] Names1to5: DorteDex | Panda | <color=red>??? | </color>Panda", Output.ToString());
		Assert.Equal("???", ReloadedSave().HighScores[2].name);

		Run("press Pause", "wait 1500");
		Assert.Equal(StaticGameSettings.SceneNumber_Credits, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

		Run("type NameField Ace", "click OKButton");
		Assert.Contains("[Text] Names1to5: DorteDex | Panda | <color=red>Ace | </color>Panda", Output.ToString());
		SaveData.HighScoreEntry entry = ReloadedSave().HighScores[2];
		Assert.Equal("Ace", entry.name);
		Assert.Equal(8500, entry.score);

		Run("press Pause", "wait 2");
		Assert.Contains("[Scene] 4", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void ATieRanksAboveTheOlderScoreTheTenthDropsOffAndAnEmptyNameIsTheDefault()
	{
		Clear(9000);
		Run("wait 1", "type NameField ", "click OKButton");
		SaveData.HighScoreEntry[] board = ReloadedSave().HighScores;
		Assert.Equal(new[] { "DorteDex", SaveData.DefaultName, SaveData.DefaultName }, board.Take(3).Select(e => e.name));
		Assert.Equal(new[] { 1000000, 9000, 9000, 8000, 7000, 6000, 5000, 4000, 3000, 2000 }, board.Select(e => e.score));
	}

	void EnterMenu()
	{
		Start(StaticGameSettings.SceneNumber_MainMenu);
		Run("wait 2", "press Space", "wait 40");
	}

	[Fact]
	public void CreditsFromTheMenuShowNoEndingAndNoLeaderboardEntryThenGoOn()
	{
		EnterMenu();
		Run("click CreditsButton", "wait 2");
		Assert.Equal(StaticGameSettings.SceneNumber_Credits, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Assert.False(UnityEngine.GameObject.Find("NormalEndingText").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.False(UnityEngine.GameObject.Find("TrueEndingText").GetComponent<UnityEngine.UI.Text>().enabled);
		Assert.Null(UnityEngine.GameObject.Find("NameField"));
		Assert.DoesNotContain("<color=red>", Output.ToString());
		Run("wait 1270");
		Assert.Contains("[Scene] 4", Output.ToString());
	}

	[Fact]
	public void TheReplayListFiltersByPrefixPlaysOnlyOneMatchAndShowsWhyAFileCannotBeOpened()
	{
		foreach (string name in new[] { "Run1", "run2", "boss" })
		{
			File.WriteAllText(Path.Combine(StaticGameSettings.ReplayFolder(), name + ".rep"), "");
		}
		EnterMenu();
		Run("click ReplayButton", "type ReplayName RU");
		Assert.Contains("[Text] ReplayList: Run1 | run2 | ", Output.ToString());
		Run("click PlayReplay");
		Assert.Contains("[Host] PlayReplay is not interactable", Output.ToString());

		Run("type ReplayName b");
		Assert.EndsWith("[Text] ReplayList: boss | ", Output.ToString().TrimEnd('\n', '\r'));
		File.Delete(Path.Combine(StaticGameSettings.ReplayFolder(), "boss.rep"));
		Run("click PlayReplay");
		Assert.Contains("[Text] ReplayError: Cannot open", Output.ToString());
		Assert.NotNull(UnityEngine.GameObject.Find("LoadReplayPanel"));
	}

	[Fact]
	public void TheRecordedRunIsSavedAsAReplayAndNothingRecordedSkipsToTheMenu()
	{
		Start(StaticGameSettings.SceneNumber_SaveReplay);
		Run("wait 2");
		Assert.Contains("[Scene] 1", Output.ToString());

		SaveData.Instance.RewindEnabled = false;
		Start(StaticGameSettings.SceneNumber_Game);
		Run("hold Shoot 60");
		Start(StaticGameSettings.SceneNumber_SaveReplay);
		Run("wait 2");
		Assert.Equal(StaticGameSettings.SceneNumber_SaveReplay, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		Run("click SaveReplayButton");
		Assert.Contains("[Host] SaveReplayButton is not interactable", Output.ToString());

		Run("type ReplayNameField run1", "click SaveReplayButton", "wait 1");
		Assert.True(File.Exists(Path.Combine(StaticGameSettings.ReplayFolder(), "run1.rep")));
		Assert.Equal(StaticGameSettings.SceneNumber_MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}
}
