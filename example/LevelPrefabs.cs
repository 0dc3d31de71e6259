/*
 * Builds each level's prefabs and level script on the managers object and returns the five scripts
 * in level order for LevelManager.Levels. Build first stores the dispenser's four scriptless
 * bullet prefabs and two explosions in static fields that the Level methods and the Bullet and
 * Boss helpers read, so Build must run before any of them. Each LevelN method adds its disabled
 * LevelN component and fills it through a setup callback with enemies, a mission prefab and a boss
 * with a row of turret children. Enemy and Mission add the common behaviour before the specific
 * script; a boss's own script is added inside its level's setup.
 */
using UnityEngine;

// The prefabs of the five levels (enemies and their bullets, missions, bosses with turrets), set on
// Level1..Level5 on the given object; the common bullets come from its StaticPrefabDispenser.
public static class LevelPrefabs
{
	/// <summary>
	/// Set by Build and read by every level method and the Bullet and Boss helpers; a later Build
	/// call replaces them.
	/// </summary>
	static GameObject bullet, pointy, bio, laser, spark, explosion;

	public static LevelScript[] Build(GameObject managers)
	{
		var dispenser = managers.GetComponent<StaticPrefabDispenser>();
		// The four scriptless prefabs come from the dispenser, so it must already be on managers.
		bullet = dispenser._ScriptlessBulletPrefab;
		pointy = dispenser._ScriptlessBulletPointyPrefab;
		bio = dispenser._ScriptlessBulletBioPrefab;
		laser = dispenser._ScriptlessLaserPrefab;
		spark = PlayerRig.Explosion("Enemy Bullet Spark");
		// One explosion prefab serves every boss, as both its Explosion and FinalExplosion.
		explosion = PlayerRig.Explosion("Boss Explosion");
		// Array order is level order; each call adds its LevelN component to managers in turn.
		return new LevelScript[] { Level1(managers), Level2(managers), Level3(managers), Level4(managers), Level5(managers) };
	}

	static LevelScript Level1(GameObject managers)
	{
		return Level<Level1>(managers, l =>
		{
			// Drops(0, 2): no large coins, two small ones, no power-up or bomb; HP 4 gives the 0.8
			// collider.
			l.Wave1Enemy = Enemy<Level1Wave1Enemy>("Level 1 Wave 1 Enemy", 4, 100, Drops(0, 2), e => e.Bullet = bullet);
			l.Wave5Enemy1 = Enemy<Level1Wave5Enemy1>("Level 1 Wave 5 Enemy 1", 8, 200, Drops(1, 2), e => e.Bullet = bullet);
			// Drops(3, 0, true): three large coins and a power-up.
			l.Wave5Enemy2 = Enemy<Level1Wave5Enemy2>("Level 1 Wave 5 Enemy 2", 40, 1000, Drops(3, 0, true), e => e.Bullet = bullet);
			// Makes "Level 1 Mission" with text key Mission1 and 1800 frames of mission time.
			l.MissionObject = Mission<Level1Mission>(1, 1800, m => m.ProgressTextKey = "Mission1Progress");
			// No setUp, so Kit.Add skips the callback but still adds the script.
			l.MissionEnemy = Enemy<Level1MissionEnemy>("Level 1 Mission Enemy", 3, 100, Drops(0, 1));
			// Score 20000 and two phases of 300 and 400 HP, gathered by params.
			l.Boss = Boss("Level 1 Boss", 20000, 300, 400);
			// x of -3, -1, 1 and 3 give four turrets at local z = -1, Turret0 leftmost.
			GameObject[] t = Turrets(l.Boss, -3, -1, 1, 3);
			Kit.Add<Level1Boss>(l.Boss, b => { b.Bullet = bullet; b.PointyBullet = pointy; b.Laser = laser; b.Turret0 = t[0]; b.Turret1 = t[1]; b.Turret2 = t[2]; b.Turret3 = t[3]; });
		});
	}

	static LevelScript Level2(GameObject managers)
	{
		return Level<Level2>(managers, l =>
		{
			l.Wave1Enemy = Enemy<Level2Wave1Enemy>("Level 2 Wave 1 Enemy", 4, 100, Drops(0, 2), e => e.Bullet = bullet);
			l.Wave2Enemy = Enemy<Level2Wave2Enemy>("Level 2 Wave 2 Enemy", 4, 100, Drops(0, 2), e => e.Bullet = bullet);
			l.Wave3Enemy = Enemy<Level2Wave3Enemy>("Level 2 Wave 3 Enemy", 6, 150, Drops(0, 3), e => e.Bullet = pointy);
			// The fourth argument sets Bomb, so this one drops three large coins and a bomb.
			l.Wave4Enemy1 = Enemy<Level2Wave4Enemy1>("Level 2 Wave 4 Enemy 1", 60, 1500, Drops(3, 0, false, true), e => e.Bullet = bullet);
			l.Wave4Enemy2 = Enemy<Level2Wave4Enemy2>("Level 2 Wave 4 Enemy 2", 60, 1500, Drops(3, 0, true), e => e.Bullet = bio);
			l.MissionObject = Mission<Level2Mission>(2, 1200, m => m.ProgressTextKey = "Mission2Progress");
			// The circle the player must stay in: its x scale is its radius; its glow blinks with it.
			GameObject circle = Kit.Obj("Mission Circle", l.MissionObject.transform);
			circle.AddComponent<SpriteRenderer>().transform.localScale = new Vector3(8, 1, 8);
			// The glow child shows or hides along with the circle.
			Kit.Obj("Mission Circle Glow", circle.transform).AddComponent<SpriteRenderer>().gameObject.AddComponent<ShowOrHideWithParent>();
			l.MissionEnemy = Enemy<Level2MissionEnemy>("Level 2 Mission Enemy", 10, 300, Drops(1, 0), e => e.Bullet = bullet);
			// Three phases: 300, 300 and 400 HP.
			l.Boss = Boss("Level 2 Boss", 30000, 300, 300, 400);
			GameObject[] t = Turrets(l.Boss, -3, 0, 3);
			Kit.Add<Level2Boss>(l.Boss, b =>
			{
				b.Bullet = bullet;
				b.Phase1BigBullet = Bullet<Level2BossPhase1BigBullet>("Level 2 Boss Phase 1 Big Bullet", s => s.Bullet = bullet);
				b.Phase2BigBullet = Bullet<Level2BossPhase2BigBullet>("Level 2 Boss Phase 2 Big Bullet", s => s.Bullet = bullet);
				b.Phase3BigBullet = Bullet<Level2BossPhase3BigBullet>("Level 2 Boss Phase 3 Big Bullet", s => s.Bullet = bullet);
				b.Laser = laser;
				b.Turret0 = t[0];
				b.Turret1 = t[1];
				b.Turret2 = t[2];
			});
		});
	}

	static LevelScript Level3(GameObject managers)
	{
		return Level<Level3>(managers, l =>
		{
			// HP 150 reaches 100, so this enemy gets the 1.5 collider.
			l.Wave1Enemy = Enemy<Level3Wave1Enemy>("Level 3 Wave 1 Enemy", 150, 3000, Drops(5, 0, true), e => e.Bullet = bullet);
			l.Wave2Enemy1 = Enemy<Level3Wave2Enemy1>("Level 3 Wave 2 Enemy 1", 30, 800, Drops(2, 0), e => e.Bullet = bio);
			l.Wave2Enemy2 = Enemy<Level3Wave2Enemy2>("Level 3 Wave 2 Enemy 2", 3, 100, Drops(0, 1), e => e.Bullet = pointy);
			l.Wave3Enemy1 = Enemy<Level3Wave3Enemy1>("Level 3 Wave 3 Enemy 1", 40, 800, Drops(2, 0), e => e.Bullet = bullet);
			l.Wave3Enemy2 = Enemy<Level3Wave3Enemy2>("Level 3 Wave 3 Enemy 2", 200, 5000, Drops(5, 0, false, true), e => e.Bullet = bullet);
			// Built before the mission and handed to it as MissionEnemyPrefab; Level 3 sets no
			// MissionEnemy.
			GameObject target = Enemy<Level3MissionEnemy>("Level 3 Mission Enemy", 1000, 5000, Drops(5, 0), e => e.Bullet = bullet);
			l.MissionObject = Mission<Level3Mission>(3, 1800, m => { m.ProgressTextKey = "Mission3Progress"; m.MissionEnemyPrefab = target; });
			l.Boss = Boss("Level 3 Boss", 40000, 400, 400, 400);
			GameObject[] t = Turrets(l.Boss, -3, -1, 1, 3);
			Kit.Add<Level3Boss>(l.Boss, b =>
			{
				b.Phase1Bullet = Bullet<Level3BossPhase1Bullet>("Level 3 Boss Phase 1 Bullet", s => s.SubBullet = bullet);
				b.Phase2FastBullet = pointy;
				b.Phase2SlowBullet = bio;
				b.Phase3Bullet = Bullet<Level3BossPhase3Bullet>("Level 3 Boss Phase 3 Bullet", s => s.Laser = laser);
				b.Turret0 = t[0];
				b.Turret1 = t[1];
				b.Turret2 = t[2];
				b.Turret3 = t[3];
			});
		});
	}

	static LevelScript Level4(GameObject managers)
	{
		return Level<Level4>(managers, l =>
		{
			l.Wave1Enemy = Enemy<Level4Wave1Enemy>("Level 4 Wave 1 Enemy", 150, 3000, Drops(5, 0, true), e => { e.Bullet = bullet; e.BulletBio = bio; });
			l.Wave2Enemy = Enemy<Level4Wave2Enemy>("Level 4 Wave 2 Enemy", 5, 150, Drops(0, 2), e => { e.Bullet = pointy; e.BulletBio = bio; });
			l.Wave4Enemy = Enemy<Level4Wave4Enemy>("Level 4 Wave 4 Enemy", 5, 150, Drops(0, 2), e => e.Bullet = bullet);
			l.MissionObject = Mission<Level4Mission>(4, 1800, m => m.ProgressTextKey = "Mission4Progress");
			l.Boss = Boss("Level 4 Boss", 50000, 400, 400, 500);
			GameObject[] t = Turrets(l.Boss, -3, 0, 3);
			Kit.Add<Level4Boss>(l.Boss, b =>
			{
				b.Phase1FastBullet = pointy;
				b.Phase1SlowBullet = bio;
				b.Phase2Bullet = Bullet<Level4BossPhase2Bullet>("Level 4 Boss Phase 2 Bullet", s => s.SubBullet = bullet);
				b.Phase3Bullet = bullet;
				b.Phase3Laser = laser;
				b.Turret0 = t[0];
				b.Turret1 = t[1];
				b.Turret2 = t[2];
			});
		});
	}

	static LevelScript Level5(GameObject managers)
	{
		return Level<Level5>(managers, l =>
		{
			l.Wave1Enemy = Enemy<Level5Wave1Enemy>("Level 5 Wave 1 Enemy", 5, 150, Drops(0, 2), e => e.Bullet = bullet);
			l.Wave2Enemy = Enemy<Level5Wave2Enemy>("Level 5 Wave 2 Enemy", 80, 2000, Drops(3, 0, false, true), e => e.Bullet = pointy);
			// Reuses the Level3Wave1Enemy and, below, Level4Wave2Enemy scripts under new names,
			// with their own bullets, HP and drops.
			l.Wave3Enemy = Enemy<Level3Wave1Enemy>("Level 5 Wave 3 Enemy", 200, 5000, Drops(5, 0, true), e => e.Bullet = bio);
			l.Wave4Enemy = Enemy<Level4Wave2Enemy>("Level 5 Wave 4 Enemy", 5, 150, Drops(0, 2), e => { e.Bullet = pointy; e.BulletBio = bio; });
			l.MissionObject = Mission<Level5Mission>(5, 1800, m => m.ProgressTextKey = "Mission5Progress");
			Kit.Obj("Mission Arrows", l.MissionObject.transform).AddComponent<SpriteRenderer>();
			l.MissionEnemy = Enemy<Level5MissionEnemy>("Level 5 Mission Enemy", 300, 5000, Drops(5, 0), e => e.Bullet = bio);
			// Four phases: 400, 400, 400 and 500 HP.
			l.Boss = Boss("Level 5 Boss", 60000, 400, 400, 400, 500);
			GameObject[] t = Turrets(l.Boss, -3, 0, 3);
			CommonBossBehavior common = l.Boss.GetComponent<CommonBossBehavior>();
			// Only the level 5 boss is set to blow up and given a shield, a mesh child of the
			// boss.
			common.ShouldBlowUp = true;
			common.Shield = Kit.Obj("Level 5 Boss Shield", l.Boss.transform);
			common.Shield.AddComponent<MeshRenderer>();
			Kit.Add<Level5Boss>(l.Boss, b =>
			{
				b.Phase1FastBullet = pointy;
				b.Phase1SlowBullet = bio;
				b.Phase2BigBullet = Bullet<Level5BossPhase2BigBullet>("Level 5 Boss Phase 2 Big Bullet", s => s.Bullet = bullet);
				b.Phase3Bullet = Bullet<Level5BossPhase3Bullet>("Level 5 Boss Phase 3 Bullet", s => s.SubBullet = bullet);
				b.Phase4Laser = laser;
				b.Phase4Bullet = bullet;
				b.Turret0 = t[0];
				b.Turret1 = t[1];
				b.Turret2 = t[2];
			});
		});
	}

	// The level script, disabled until the level manager starts its level.
	static T Level<T>(GameObject managers, System.Action<T> setUp) where T : LevelScript
	{
		// Kit.Add runs the whole level setup, building every prefab, before the script is
		// disabled.
		T level = Kit.Add(managers, setUp);
		level.enabled = false;
		return level;
	}

	static DropSetupStruct Drops(int largeCoins, int smallCoins, bool powerUp = false, bool bomb = false)
	{
		return new DropSetupStruct { LargeCoin = largeCoins, SmallCoin = smallCoins, PowerUp = powerUp, Bomb = bomb };
	}

	// An enemy with its own script; the big ones (100 HP or more) are larger targets.
	static GameObject Enemy<T>(string name, int hp, int score, DropSetupStruct drops, System.Action<T> setUp = null) where T : Component
	{
		// Collider radius 0.8 below 100 HP, 1.5 from 100 up: 99 HP gives 0.8, 100 gives 1.5.
		GameObject enemy = Kit.Prefab(name, "EnemyShip", hp < 100 ? 0.8f : 1.5f);
		// CommonEnemyBehavior goes on before the enemy's own script.
		Kit.Add<CommonEnemyBehavior>(enemy, e => { e.MaxHP = hp; e.Score = score; e.Drops = drops; });
		Kit.Add(enemy, setUp);
		return enemy;
	}

	// An enemy bullet with its own script.
	static GameObject Bullet<T>(string name, System.Action<T> setUp) where T : Component
	{
		// Uses the spark stored by Build, so it needs Build to have run.
		GameObject shot = PlayerRig.EnemyBulletPrefab(name, spark);
		Kit.Add(shot, setUp);
		return shot;
	}

	// A mission object: the common behaviour with its text key and time, and the level's mission script.
	static GameObject Mission<T>(int level, int frames, System.Action<T> setUp) where T : MissionScript
	{
		GameObject mission = EngineHost.MakePrefab(Kit.Obj("Level " + level + " Mission"));
		mission.AddComponent<ScriptHub>();
		// The text key is "Mission" plus the level number, e.g. Mission3, apart from the script's
		// ProgressTextKey such as Mission3Progress.
		Kit.Add<CommonMissionBehavior>(mission, m => { m.MissionTextKey = "Mission" + level; m.MissionTimeInFrames = frames; });
		Kit.Add(mission, setUp);
		return mission;
	}

	static GameObject Boss(string name, int score, params int[] hpOfEachPhase)
	{
		// A 2.5 collider, larger than any enemy's.
		GameObject boss = Kit.Prefab(name, "EnemyShip", 2.5f);
		Kit.Add<CommonBossBehavior>(boss, b =>
		{
			// The params array is stored as given: its length is the number of phases.
			b.MaxHPOfEachPhase = hpOfEachPhase;
			b.Score = score;
			b.EntranceTime = 120;
			// Every boss gets the same entrance time 120 and time limit 3600.
			b.TimeLimit = 3600;
			b.Explosion = explosion;
			b.FinalExplosion = explosion;
		});
		return boss;
	}

	// The boss's turrets, in a row in front of it.
	static GameObject[] Turrets(GameObject boss, params float[] x)
	{
		var turrets = new GameObject[x.Length];
		for (int i = 0; i < x.Length; ++i)
		{
			// Named Turret 0, Turret 1 and so on, at local (x, 0, -1) under the boss, in the order
			// of x.
			turrets[i] = Kit.Obj("Turret " + i, new Vector3(x[i], 0, -1), boss.transform);
		}
		return turrets;
	}
}
