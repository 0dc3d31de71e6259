using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The level flow in scene 3: a level script's actions by frame, the turn from one level to the next,
// the level time each level-long hub counts. Probe levels stand in for Level1..Level5.
public class LevelFlowTests : GameTest
{
	class ProbeLevel : LevelScript
	{
		public readonly List<string> Ran = new List<string>();
		public int CompleteAt = -1;
		bool added;

		void Note(string action)
		{
			Ran.Add(action + hub.FrameNumber);
		}

		protected override void SetUp()
		{
			AddLambda(() => Note("a"), 150);
			AddLambda(() => Note("b"), 150);
			AddLambda(() =>
			{
				Note("c");
				if (!added)
				{
					added = true;
					AddLambda(() => Note("d"), hub.FrameNumber + 5);
				}
			}, 160);
			AddLambda(RaiseLevelCompleteEvent, CompleteAt);
		}
	}

	ProbeLevel[] probes;

	// The game scene with probes in place of the five levels, before its first frame.
	void StartWithProbes(bool rewind)
	{
		SaveData.Instance.RewindEnabled = rewind;
		Start(StaticGameSettings.SceneNumber_Game);
		probes = new ProbeLevel[5];
		for (int i = 0; i < 5; ++i)
		{
			probes[i] = ScriptHub.LevelManagerObject.AddComponent<ProbeLevel>();
			probes[i].enabled = false;
			ScriptHub.LevelManager.Levels[i] = probes[i];
		}
	}

	static int LevelFrame
	{
		get { return ScriptHub.LevelManagerObject.GetComponent<ScriptHub>().FrameNumber; }
	}

	void RunTo(int levelFrame)
	{
		while (LevelFrame < levelFrame)
		{
			Run("wait 1");
		}
	}

	[Fact]
	public void ActionsRunAtTheirFrameNotWhileRewindingAndAgainAfterARewind()
	{
		StartWithProbes(rewind: true);
		RunTo(150);
		Assert.Empty(probes[0].Ran);
		Run("wait 1");
		Assert.Equal(new[] { "a150", "b150" }, probes[0].Ran);
		RunTo(170);
		Assert.Equal(new[] { "a150", "b150", "c160", "d165" }, probes[0].Ran);

		Run("hold Rewind 40", "wait 1");
		Assert.Equal(130, LevelFrame);
		Assert.Equal(4, probes[0].Ran.Count);
		Run("press Shoot");
		RunTo(170);
		Assert.Equal(new[] { "a150", "b150", "c160", "d165", "a150", "b150", "c160", "d165" }, probes[0].Ran);
		Assert.Empty(Errors);
	}

	[Fact]
	public void TheNextLevelStartsOnceTheScriptCompletesAndTheCurtainHasCoveredTheScreen()
	{
		StartWithProbes(rewind: false);
		probes[0].CompleteAt = 200;
		GameObject finishedScenery = ScriptHub.LevelManager.LevelScenery[0];
		Run("wait 201");
		Assert.Equal(0, ScriptHub.LevelManager.LevelNumber);
		Assert.False(probes[1].enabled);
		Assert.False(SaveData.Instance.LevelsEntered[1]);

		// The curtain waits 120 frames and fades in over 60; the level starts after the next frame's updates.
		Run("wait 180");
		Assert.Equal(0, ScriptHub.LevelManager.LevelNumber);
		Run("wait 1");
		Assert.Equal(1, ScriptHub.LevelManager.LevelNumber);
		Assert.True(probes[1].enabled);
		Assert.False(probes[0].enabled);
		Assert.True(ReloadedSave().LevelsEntered[1]);
		// The finished level's scenery goes with it; the new level's shows.
		Assert.True(finishedScenery == null);
		Assert.NotNull(GameObject.Find("Level 2 Terrain"));
		Assert.Equal(0, LevelFrame);
		Assert.Equal(0, ScriptHub.PlayerShip.GetComponent<ScriptHub>().FrameNumber);

		// The recording of the new level starts in step (no desynchronization is logged).
		Run("wait 10");
		Assert.Equal(10, ScriptHub.PlayerShip.GetComponent<ScriptHub>().FrameNumber);
		Assert.Empty(Errors);
	}
}
