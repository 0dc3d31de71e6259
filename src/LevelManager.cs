using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the levels in turn: starts one, waits for its script to complete and for the curtain to
/// cover the screen, then starts the next; after the last level the credits load.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public delegate void LevelNumberDelegate(int levelNumber);
	public delegate void VoidDelegate();
	public static event LevelNumberDelegate PrepareLevelEvent;
	public static event LevelNumberDelegate LevelStartEvent;
	public static event VoidDelegate LevelEndEvent;

	public LevelScript[] Levels;

	[Tooltip("Number of frames between the boss's defeat and the end of the level.")]
	public int WaitTimeAfterDefeatingBoss;

	[Tooltip("Plays at the start of each level; its state carries EntryAnimationBehavior.")]
	public Animator EntryAnimator;

	[Tooltip("Music of each level, played by the AudioManager on this object.")]
	public BgmParameters[] LevelMusic;

	[Tooltip("Scenery of each level, inactive until its level starts and destroyed when the next one starts.")]
	public GameObject[] LevelScenery;

	private int levelNumber;
	private bool levelEnded;

	public int LevelNumber
	{
		get { return levelNumber; }
	}

	void Awake()
	{
		LevelScript.LevelScriptCompleteEvent += OnLevelScriptComplete;
		CurtainController.CurtainStartsFadeOutEvent += OnCurtainStartsFadeOut;
	}

	void OnDestroy()
	{
		LevelScript.LevelScriptCompleteEvent -= OnLevelScriptComplete;
		CurtainController.CurtainStartsFadeOutEvent -= OnCurtainStartsFadeOut;
	}

	// Runs before the first Update of any script, so the first level starts before the player records.
	void Start()
	{
		StartLevel(SaveData.Instance.PracticeMode ? SaveData.Instance.PracticeLevel - 1 : 0);
	}

	void StartLevel(int number)
	{
		levelNumber = number;
		SaveData.Instance.LevelsEntered[number] = true;
		SaveData.SaveToFile();

		for (int i = 0; i < Levels.Length; ++i)
		{
			Levels[i].enabled = (i == number);
		}
		if (number > 0)
		{
			Destroy(LevelScenery[number - 1]);
		}
		LevelScenery[number].SetActive(true);

		if (PrepareLevelEvent != null)
		{
			PrepareLevelEvent(number);
		}
		if (LevelStartEvent != null)
		{
			LevelStartEvent(number);
		}
		// Clears every history, so a rewind cannot go back into the previous level.
		ScriptHub.ToggleTemporaryRewindBan(false);

		EntryAnimator.enabled = true;

		BgmParameters music = LevelMusic[number];
		GetComponent<AudioManager>().Play(music.BGM, music.LoopStart, music.LoopEnd);
	}

	void OnLevelScriptComplete()
	{
		levelEnded = true;
		if (LevelEndEvent != null)
		{
			LevelEndEvent();
		}
	}

	// Raised every frame once the curtain covers the screen, until the next level is prepared.
	void OnCurtainStartsFadeOut()
	{
		if (!levelEnded)
		{
			return;
		}
		levelEnded = false;

		if (levelNumber + 1 < Levels.Length)
		{
			StartCoroutine(StartLevelAfterUpdates(levelNumber + 1));
			return;
		}

		bool allMedals = true;
		foreach (bool medal in PlayerDataManager.PlayerMedal)
		{
			allMedals &= medal;
		}
		StaticGameSettings.ClearState = allMedals ? StaticGameSettings.ClearStateEnum.TrueEnding : StaticGameSettings.ClearStateEnum.NormalEnding;
		StaticGameSettings.PlayerScore = PlayerDataManager.PlayerScore;
		SceneManager.LoadScene(StaticGameSettings.SceneNumber_Credits);
	}

	// The next level starts after this frame's updates, once every hub has counted the frame, so the
	// level's frame numbers and the player's recording both start at 0 in the next frame.
	IEnumerator StartLevelAfterUpdates(int number)
	{
		yield return null;
		StartLevel(number);
	}
}
