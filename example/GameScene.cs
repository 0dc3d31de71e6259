using UnityEngine;

// Scene 3: the levels, the player, the managers on "LevelManager", the backgrounds and the UI.
public static class GameScene
{
	public static void Build()
	{
		GameObject managers = Kit.Obj("LevelManager");
		var levelManager = managers.AddComponent<LevelManager>();
		GameObject ship = PlayerRig.Build(managers, null);
		managers.AddComponent<LevelEventReceiver>();
		Kit.Add<AttractModeScript>(managers, a => a.FrameBeforeTitileScreen = 3600);

		GameObject entry = Kit.Obj("Ship Entry");
		var animator = entry.AddComponent<Animator>();
		animator.AddState("Entry", 2, ScriptableObject.CreateInstance<EntryAnimationBehavior>());
		animator.AddState("Done", 1);
		animator.AddTransition("Entry", "Done", "ExitTrigger", true);

		levelManager.Levels = new LevelScript[] { Level<Level1>(managers), Level<Level2>(managers), Level<Level3>(managers), Level<Level4>(managers), Level<Level5>(managers) };
		levelManager.WaitTimeAfterDefeatingBoss = 180;
		levelManager.EntryAnimator = animator;
		levelManager.LevelMusic = new BgmParameters[5];
		for (int i = 0; i < 5; ++i)
		{
			levelManager.LevelMusic[i] = new BgmParameters { BGM = Kit.Clip("Level " + (i + 1) + " Music", 120), LoopStart = 8, LoopEnd = 100 };
		}

		GameObject curtain = Kit.Obj("Curtain");
		curtain.AddComponent<SpriteRenderer>();
		Kit.Add<CurtainController>(curtain, c => { c.WaitTimeInFramesBeforeFadeIn = 120; c.FadeInTimeInFrames = 60; c.FadeOutTimeInFrames = 60; });
	}

	static T Level<T>(GameObject managers) where T : LevelScript
	{
		var level = managers.AddComponent<T>();
		level.enabled = false;
		return level;
	}
}
