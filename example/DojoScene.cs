using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Scene 5: the dojo. The master runs the chosen course's script on its own object (its ScriptHub
// counts the course's frames), the selector on the menu shows the courses, and the music switches
// between its opening and combat parts.
public static class DojoScene
{
	// In the selector's order; the ID indexes SaveData.DojoCoursesCleared and a course's name is its
	// script's. DojoTest, the debug pattern, is only the master's (its button starts it by name) and
	// has the first course's ID, so clearing it marks that course cleared.
	static readonly (System.Type Script, int Length, int ID, bool RequiresPrevious)[] courses = {
		(typeof(DojoGuiding1), 900, 0, false),
		(typeof(DojoGuiding2), 900, 1, true),
		(typeof(DojoGuiding3), 900, 2, true),
		(typeof(DojoMovement1), 960, 3, false),
		(typeof(DojoMovement2), 1200, 4, true),
		(typeof(DojoNeedling1), 1800, 5, false),
		(typeof(DojoNeedling2), 1800, 6, true),
		(typeof(DojoMemorizing), 2700, 7, false),
		(typeof(Dojo1Dan), 1800, 8, false),
		(typeof(Dojo2Dan), 1800, 9, true),
		(typeof(Dojo3Dan), 2400, 10, true),
		(typeof(Dojo4Dan), 2700, 11, true),
		(typeof(Dojo5Dan), 2700, 12, true),
		(typeof(Dojo6Dan), 3000, 13, true),
		(typeof(Dojo7Dan), 3000, 14, true),
		(typeof(Dojo8Dan), 3000, 15, true),
		(typeof(Dojo9Dan), 3000, 16, true),
		(typeof(Dojo10Dan), 3600, 17, true),
		(typeof(DojoTest), 600, 0, false),
	};

	public static void Build()
	{
		GameObject managers = Kit.Obj("Managers");
		PlayerRig.Build(managers, null);
		// The dojo has no game over: a miss fails the course and the ship comes back.
		var data = managers.GetComponent<PlayerDataManager>();
		data.LivesAtStart_Casual = data.LivesAtStart_Hardcore = 999;

		// The ship enters through a wormhole, which leaves the dojo idle; Pause skips it.
		GameObject wormhole = Kit.Obj("Wormhole");
		var entry = ScriptableObject.CreateInstance<EntryAnimationBehavior>();
		entry.IsWormholeEntryAnimation = true;
		var animator = wormhole.AddComponent<Animator>();
		animator.AddState("Wormhole", 3, entry);
		animator.AddState("Arrived", 1);
		animator.AddTransition("Wormhole", "Arrived", "ExitTrigger", true);
		Kit.Add<WormholeEntryAnimationSoundPlayer>(wormhole, w => w.Sounds = new[] { Kit.Source(Kit.Obj("Wormhole Sound", wormhole.transform), Kit.Clip("Wormhole", 5)) });

		Transform canvas = Kit.Obj("Canvas").AddComponent<Canvas>().transform;
		GameObject menu = Kit.Obj("DojoMenu", canvas);
		var master = Master(menu, Kit.Image("ProgressRing", canvas));

		var selector = menu.AddComponent<DojoCourseSelector>();
		selector.DojoMaster = master;
		selector.Courses = new DojoCourseSelector.Course[courses.Length - 1];
		for (int i = 0; i < selector.Courses.Length; ++i)
		{
			string name = courses[i].Script.Name;
			selector.Courses[i] = new DojoCourseSelector.Course { Name = name, TitleKey = name + "Title", DescriptionKey = name + "Description", CourseID = courses[i].ID, RequiresPreviousCourseCleared = courses[i].RequiresPrevious };
		}
		selector.TitleText = Kit.Text("CourseTitle", menu.transform);
		selector.DescriptionText = Kit.Text("CourseDescription", menu.transform);
		selector.ClearedText = Kit.Text("DojoCleared", menu.transform, true).gameObject;
		selector.NotClearedText = Kit.Text("DojoNotCleared", menu.transform, true).gameObject;
		selector.LockedText = Kit.Text("DojoLocked", menu.transform, true).gameObject;
		selector.LockedExplanation = Kit.Text("DojoLockedExplanation", menu.transform, true).gameObject;
		selector.StartButton = Kit.Button("StartButton", menu.transform, selector.OnStart);
		Kit.Button("DojoTestButton", menu.transform, () => master.StartCourse("DojoTest"));

		// Left and right on the selector (or a click on an arrow) scroll the courses.
		GameObject scroller = Kit.Obj("CourseSelector", menu.transform);
		var leftRight = scroller.AddComponent<LeftRightSelectorController>();
		leftRight.OnScroll.AddListener(selector.OnMove);
		leftRight.LeftArrow = Arrow("LeftArrow", scroller.transform, () => leftRight.InvokeOnScroll(-1));
		leftRight.RightArrow = Arrow("RightArrow", scroller.transform, () => leftRight.InvokeOnScroll(1));
		var move = new EventTrigger.Entry { eventID = EventTriggerType.Move };
		move.callback.AddListener(leftRight.OnMove);
		scroller.AddComponent<EventTrigger>().triggers.Add(move);

		var effects = Kit.Obj("SuccessFailedEffects").AddComponent<SuccessFailedEffectsController>();
		effects.SuccessEffect = Kit.Effect("SuccessEffect", "successEffect", effects.transform);
		effects.FailedEffect = Kit.Effect("FailedEffect", "failedEffect", effects.transform);

		// At 120 BPM a bar lasts 2 s; the last bar the player reaches is 64.
		GameObject music = Kit.Obj("DynamicMusicPlayer");
		AudioClip clip = Kit.Source(music, Kit.Clip("Dojo Music", 140)).clip;
		Kit.Add<DynamicMusicPlayer>(music, m => { m.Clip = clip; m.BPM = 120; m.BeatPerBar = 4; });
		Kit.Internationalizer(canvas);
	}

	// The master with every course script on it, all disabled until chosen.
	static DojoMasterController Master(GameObject menu, Image ring)
	{
		GameObject go = Kit.Obj("DojoMaster");
		go.AddComponent<ScriptHub>();
		var master = go.AddComponent<DojoMasterController>();
		master.Courses = new DojoMasterController.Course[courses.Length];
		for (int i = 0; i < courses.Length; ++i)
		{
			var script = (MonoBehaviour)go.AddComponent(courses[i].Script);
			script.enabled = false;
			master.Courses[i] = new DojoMasterController.Course { Name = courses[i].Script.Name, Script = script, LengthInFrames = courses[i].Length, CourseID = courses[i].ID };
		}
		GameObject bigBullet = PlayerRig.EnemyBulletPrefab("Big Bullet", null);
		bigBullet.AddComponent<Dojo2DanBigBullet>();
		go.GetComponent<Dojo2Dan>().BigBullet = bigBullet;
		GameObject enemy = Kit.Prefab("Memorizing Enemy", "EnemyShip", 1);
		Kit.Add<CommonEnemyBehavior>(enemy, e => { e.MaxHP = 10; e.Score = 100; });
		enemy.AddComponent<DojoMemorizingEnemy>().SelfDestructTimer = 45;
		go.GetComponent<DojoMemorizing>().Enemy = enemy;

		master.StandbyPosition = new Vector3(0, 0, 20);
		go.transform.position = master.StandbyPosition;
		master.WaitTimeAfterCourseEnds = 120;
		master.DojoMenu = menu;
		master.ProgressRing = ring;
		return master;
	}

	static Image Arrow(string name, Transform parent, UnityAction onClick)
	{
		Button button = Kit.Button(name, parent, onClick);
		return button.gameObject.AddComponent<Image>();
	}
}
