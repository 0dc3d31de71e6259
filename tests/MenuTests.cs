/*
 * Tests driven through the GameTest base: Start with a scene number begins a run, Run feeds
 * scripted steps such as wait, press, click, toggle, slide, move and pad, and assertions then read
 * live scene objects, the printed Output log, the Errors list and the save read back by
 * ReloadedSave. EnterMenu and OpenOptions chain those steps so a test begins at the main menu or
 * the options screen. Many checks search the log for "[Text] name: value" and "[Scene] n" lines
 * instead of reading components.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scenes 0 and 1: logo, title, main menu, options, language, save data.
public class MenuTests : GameTest
{
	static T Find<T>(string name)
	{
		// GameObject.Find returns null when no active object has the name, so a missing object
		// fails the test with a null reference rather than an assertion message.
		return GameObject.Find(name).GetComponent<T>();
	}

	static float Alpha(string name)
	{
		// The CanvasRenderer alpha tells the fade states apart: 1 held, 0 hidden, anything in
		// 0.1–0.9 mid-fade.
		return Find<CanvasRenderer>(name).GetAlpha();
	}

	// The last printed line that starts so.
	string Last(string start)
	{
		// Lines are split on '\n' and TrimEnd drops any trailing '\r'; LINQ Last throws when no
		// line matches, which also fails the test.
		return Output.ToString().Split('\n').Last(line => line.StartsWith(start)).TrimEnd();
	}

	void EnterMenu()
	{
		Start(1);
		// The 40 steps after the key press match the span AnyKeyAtTheTitleOpensTheMainMenu needs
		// before StartButton exists.
		Run("wait 2", "press Space", "wait 40");
	}

	void OpenOptions()
	{
		EnterMenu();
		Run("click OptionsButton", "wait 1");
	}

	[Fact]
	public void LogoFadesEachGroupInHoldsAndOutThenLoadsTheMenu()
	{
		// Timeline traced below: at step 45 the company logo is full and the engine logo hidden,
		// at 105 the company logo is fading out, at 135 it is gone and the engine text is
		// mid-fade, and scene 1 is logged between steps 235 and 255.
		Start(0);
		Run("wait 45");
		Assert.Equal(1f, Alpha("CompanyLogo"));
		Assert.Equal(0f, Alpha("EngineLogo"));
		Run("wait 60");
		Assert.InRange(Alpha("CompanyLogo"), 0.1f, 0.9f);
		Run("wait 30");
		Assert.Equal(0f, Alpha("CompanyLogo"));
		Assert.InRange(Alpha("EngineText"), 0.1f, 0.9f);
		Run("wait 100");
		Assert.DoesNotContain("[Scene] 1", Output.ToString());
		Run("wait 20");
		Assert.Contains("[Scene] 1", Output.ToString());
		Assert.Empty(Errors);
	}

	[Fact]
	public void LogoSkipsOnPauseBombSpaceReturnOrAMouseButton()
	{
		// Each input restarts scene 0, so every key is checked on a fresh logo screen.
		foreach (string input in new[] { "Pause", "Bomb", "Space", "Return", "Mouse0", "Mouse1" })
		{
			Start(0);
			Run("wait 2", "press " + input);
			Assert.NotNull(GameObject.Find("PressAnyKey"));
		}
	}

	[Fact]
	public void AnyKeyAtTheTitleOpensTheMainMenu()
	{
		Start(1);
		Run("wait 20");
		Assert.Null(GameObject.Find("MainMenu"));
		Run("press Shoot", "wait 40");
		Assert.NotNull(GameObject.Find("StartButton"));
		Assert.Null(GameObject.Find("PressAnyKey"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void StartShowsAHintSlidesTheLoadingScreenAndLoadsTheGame()
	{
		EnterMenu();
		ScriptHub.GlobalSeed = 7;
		Run("click StartButton", "wait 10");
		Assert.Contains("[Text] HintText: Welcome! Read How to play first.", Output.ToString());
		// Reflection reads the non-public static field globalRNG, which must still be null once
		// the game start has begun; GetField returns null if the field is absent, making GetValue
		// throw.
		Assert.Null(typeof(ScriptHub).GetField("globalRNG", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		Assert.Null(GameObject.Find("MainMenu"));
		// Ten steps after the click the loading background's anchorMin.y sits between 0.01 and
		// 0.5, meaning it is partway through its slide.
		Assert.InRange(Find<RectTransform>("LoadingBackground").anchorMin.y, 0.01f, 0.5f);
		Run("wait 25");
		Assert.Contains("[Scene] 3", Output.ToString());
		Assert.NotNull(GameObject.Find("LoadingCanvas"));
		Run("wait 35");
		Assert.Null(GameObject.Find("LoadingCanvas"));
		// The first run moves NextHintToShow from its default of -1 to 0.
		Assert.Equal(0, ReloadedSave().NextHintToShow);
		Assert.Empty(Errors);
	}

	[Fact]
	public void HintsFollowInTurnAcrossRunsAndWrapPastTheFirstTimeHint()
	{
		// ReloadedSave between runs makes each run pick up the hint index saved by the last; after
		// "A bomb" the order returns to "Hold Slow", not to the first-time "Welcome!".
		foreach (string hint in new[] { "Welcome!", "Hold Slow", "A bomb", "Hold Slow" })
		{
			ReloadedSave();
			EnterMenu();
			Run("click StartButton", "wait 1");
			Assert.StartsWith("[Text] HintText: " + hint, Last("[Text] HintText"));
		}
	}

	[Fact]
	public void GameOptionsToggleExplainChooseThePracticeLevelAndSave()
	{
		// LevelsEntered index i stands for level i+1, so marking index 1 lets practice reach level
		// 2.
		ReloadedSave().LevelsEntered[1] = true;
		OpenOptions();
		Assert.Contains("[Text] PracticeToggle Label: Practice: level 1", Output.ToString());
		Assert.False(Find<Text>("RewindHelp").enabled);
		Run("toggle RewindToggle off", "toggle HardcoreToggle on", "toggle PracticeToggle on", "click RightArrow");
		Assert.Contains("[Text] PracticeToggle Label: Practice: level 2", Output.ToString());
		Assert.True(Find<Text>("PracticeHelp").enabled);
		Assert.False(Find<Text>("HardcoreHelp").enabled);
		Run("click OptionsBack");
		SaveData saved = ReloadedSave();
		// Hardcore on is saved as Difficulty 1.
		Assert.Equal((false, 1, true, 2), (saved.RewindEnabled, saved.Difficulty, saved.PracticeMode, saved.PracticeLevel));
		Assert.Empty(Errors);
	}

	[Fact]
	public void PracticeLevelWrapsWithinTheHighestLevelEntered()
	{
		// With index 2 entered, levels 1–3 are open: left from 1 wraps to 3, right from 3 wraps to
		// 1.
		ReloadedSave().LevelsEntered[2] = true;
		OpenOptions();
		Run("click LeftArrow");
		Assert.Equal(3, SaveData.Instance.PracticeLevel);
		Run("move PracticeLevelSelector right");
		Assert.Equal(1, SaveData.Instance.PracticeLevel);
		Run("move PracticeToggle left");
		Assert.Equal(3, SaveData.Instance.PracticeLevel);
		Run("move PracticeToggle right");
		Assert.Equal("[Text] PracticeToggle Label: Practice: level 1", Last("[Text] PracticeToggle"));
	}

	[Fact]
	public void SoundScreenAndPadOptionsSetTheMixerAndSave()
	{
		OpenOptions();
		Run("slide MusicSlider 0.5", "slide SfxSlider 0.25", "toggle FullscreenToggle off", "toggle VibrationToggle off", "wait 1");
		UnityEngine.Audio.AudioMixer mixer = Find<AudioManager>("AudioManager").masterMixer;
		float volume;
		mixer.GetFloat("bgmVol", out volume);
		// Each mixer volume is -80^(1 - slider): music 0.5 gives about -8.944, effects 0.25 give
		// about -26.75, and the environment volume follows the effects slider.
		Assert.Equal(-Mathf.Pow(80, 0.5f), volume, 3);
		mixer.GetFloat("sfxVol", out volume);
		Assert.Equal(-Mathf.Pow(80, 0.75f), volume, 3);
		mixer.GetFloat("envirVol", out volume);
		Assert.Equal(-Mathf.Pow(80, 0.75f), volume, 3);
		// While rewinding, one step lowers the music to the same -80^0.75 value; the flag is
		// cleared right after.
		ScriptHub.GameIsRewinding = true;
		Run("wait 1");
		ScriptHub.GameIsRewinding = false;
		mixer.GetFloat("bgmVol", out volume);
		Assert.Equal(-Mathf.Pow(80, 0.75f), volume, 3);
		Assert.False(Screen.fullScreen);
		// Fullscreen is set back to true once the toggle's effect has been checked.
		Screen.fullScreen = true;
		Run("click OptionsBack");
		SaveData saved = ReloadedSave();
		Assert.Equal((0.5f, 0.25f, false), (saved.MusicVolume, saved.SFXVolume, saved.VibrateGamepad));
	}

	[Fact]
	public void LanguageButtonsSwitchTheTextsSpriteMaterialAndTextMesh()
	{
		EnterMenu();
		Sprite[] sprites = Find<InternationalizedSprite>("TitleLogo").SpritesIndexedByLanguage;
		Assert.Same(sprites[0], Find<Image>("TitleLogo").sprite);
		Run("click FrenchButton", "click OptionsButton", "click HowToPlayButton", "wait 1");
		Assert.Contains("[Text] StartButton: Nouvelle partie", Output.ToString());
		Assert.Contains("[Text] PracticeToggle Label: Entraînement : niveau 1", Output.ToString());
		Assert.Same(sprites[1], Find<Image>("TitleLogo").sprite);
		// Starting scene 1 again shows the chosen language is kept, while EnglishButton still
		// reads "English".
		EnterMenu();
		Assert.Equal("[Text] PressAnyKey: Appuyez sur une touche", Last("[Text] PressAnyKey"));
		Assert.Equal("English", Find<Text>("EnglishButton").text);
		Assert.Equal("Tirez, esquivez, remontez le temps", Find<TextMesh>("Subtitle3D").text);
		Assert.Same(Find<InternationalizedMaterial>("Subtitle3D").MaterialsIndexedByLanguage[1], Find<MeshRenderer>("Subtitle3D").material);
		Assert.Empty(Errors);
	}

	[Fact]
	public void HowToPlayPagesWrapBothWaysWithTheirDots()
	{
		EnterMenu();
		Run("click HowToPlayButton", "wait 1");
		// PreviousPage from page 1 wraps to page 3, and NextPage from page 3 wraps to page 1.
		Assert.Equal("[Text] PageDots: ●○○", Last("[Text] PageDots"));
		Run("click PreviousPage");
		Assert.Equal("[Text] PageDots: ○○●", Last("[Text] PageDots"));
		Assert.NotNull(GameObject.Find("Page3"));
		Assert.Null(GameObject.Find("Page1"));
		Run("click NextPage");
		Assert.Equal("[Text] PageDots: ●○○", Last("[Text] PageDots"));
		Assert.NotNull(GameObject.Find("Page1"));
	}

	[Fact]
	public void TheFirstRunSavesDefaultsAndLaterRunsLoadWhatWasSaved()
	{
		Start(1);
		Run("wait 1");
		Assert.True(System.IO.File.Exists(SaveFile));
		SaveData data = ReloadedSave();
		// Defaults written on the first run, in tuple order.
		Assert.Equal((true, 0, false, 1, 1f, 1f, true, 0, -1), (data.RewindEnabled, data.Difficulty, data.PracticeMode, data.PracticeLevel, data.MusicVolume, data.SFXVolume, data.VibrateGamepad, data.LanguageIndex, data.NextHintToShow));
		Assert.Equal(new[] { true, false, false, false, false, false }, data.LevelsEntered);
		Assert.Equal(1000000, data.HighScores[0].score);
		// These edits are made on the loaded data in memory; the later options save writes them
		// out along with the hardcore toggle.
		data.HighScores[9].score = 5;
		data.LevelsEntered[4] = true;
		data.DojoCoursesCleared[3] = true;
		Run("press Space", "wait 40", "click OptionsButton", "wait 1", "toggle HardcoreToggle on", "click OptionsBack");
		data = ReloadedSave();
		Assert.Equal((5, true, true), (data.HighScores[9].score, data.LevelsEntered[4], data.DojoCoursesCleared[3]));
		OpenOptions();
		Assert.True(Find<Toggle>("HardcoreToggle").isOn);
		// A save file that cannot be read is left as it was when the options are saved.
		System.IO.File.WriteAllText(SaveFile, "not a save");
		ReloadedSave();
		Run("click OptionsBack");
		Assert.Equal("not a save", System.IO.File.ReadAllText(SaveFile));
	}

	[Fact]
	public void APluggedPadShowsThePadInstructions()
	{
		EnterMenu();
		Run("click HowToPlayButton", "wait 2");
		Assert.Null(GameObject.Find("PadControls"));
		Run("pad on", "wait 2");
		// The finally step turns the pad off even when an assertion fails, so the next test sees
		// no connected pad.
		try
		{
			Assert.True(ControllerVibrator.ControllerConnected);
			Assert.NotNull(GameObject.Find("PadControls"));
			Assert.Null(GameObject.Find("KeyboardControls"));
		}
		finally
		{
			Run("pad off", "wait 2");
		}
		Assert.NotNull(GameObject.Find("KeyboardControls"));
	}

	[Fact]
	public void QuitAsksThenEndsTheProgram()
	{
		EnterMenu();
		// ConfirmNo closes the panel without quitting; ConfirmYes sets QuitRequested and logs the
		// quit.
		Run("click QuitButton", "click ConfirmNo");
		Assert.Null(GameObject.Find("ConfirmPanel"));
		Run("click QuitButton", "click ConfirmYes");
		Assert.True(EngineHost.QuitRequested);
		Assert.Contains("[Application] Quit", Output.ToString());
	}
}
