/*
 * Builds the level's whole enemy schedule up front by registering timed callbacks with AddLambda,
 * while a running frame counter, time, is advanced by each section. Basic enemies come first, then
 * shooting ones, then wave-five formations alternating with mirrored copies, then a mission flag
 * with mission enemies at shrinking intervals, and finally the boss. Defeating the boss schedules
 * the level-complete event after a delay.
 */
using UnityEngine;

public class Level1 : LevelScript
{
	public GameObject Wave1Enemy;
	public GameObject Wave5Enemy1;
	public GameObject Wave5Enemy2;
	public GameObject MissionObject;
	public GameObject MissionEnemy;
	public GameObject Boss;
	
	protected override void SetUp()
	{
		int time = 0;
		var SpawnWave1Enemy = (LevelScript.Lambda)(() =>
		{
			// Cos and sin of theta give a unit direction in the x-z plane; for a random value
			// between 0 and 1, z is non-negative, and scaling by 20 places the enemy on a half
			// circle.
			float theta = hub.NextLocalRandomFloat * Mathf.PI;
			Vector3 pos = new Vector3(Mathf.Cos(theta), 0f, Mathf.Sin(theta));
			GameObject enemy = hub.Spawn(Wave1Enemy, pos * 20);
            enemy.GetComponent<Level1Wave1Enemy>().ShouldShoot = false;
        });
		// The first group spawns from frame 400, eight enemies 20 frames apart; after a 140-frame
		// gap, twelve more follow from frame 700, leaving time at 940.
		time += 400;
		for (int i = 0; i < 8; ++i)
		{
			AddLambda(action: SpawnWave1Enemy, atTime: time);
			time += 20;
		}
		time += 140;
		for (int i = 0; i < 12; ++i)
		{
			AddLambda(action: SpawnWave1Enemy, atTime: time);
			time += 20;
		}

		var SpawnWeaponizedWave1Enemy = (LevelScript.Lambda)(() =>
		{
			float theta = hub.NextLocalRandomFloat * Mathf.PI;
			Vector3 pos = new Vector3(Mathf.Cos(theta), 0f, Mathf.Sin(theta));
			GameObject enemy = hub.Spawn(Wave1Enemy, pos * 20);
			enemy.GetComponent<Level1Wave1Enemy>().ShouldShoot = true;
        });
		// Shooting enemies therefore start at frame 1140, in the same 8-then-12 pattern.
		time += 200;
		for (int i = 0; i < 8; ++i)
		{
			AddLambda(action: SpawnWeaponizedWave1Enemy, atTime: time);
			time += 20;
		}
		time += 140;
		for (int i = 0; i < 12; ++i)
		{
			AddLambda(action: SpawnWeaponizedWave1Enemy, atTime: time);
			time += 20;
		}

		var SpawnWave5EnemyLeft = (LevelScript.Lambda)(() =>
			{
				hub.Spawn(Wave5Enemy1, new Vector3(-8, 0, 20));
			});
		var SpawnWave5EnemyRight = (LevelScript.Lambda)(() =>
			{
				hub.Spawn(Wave5Enemy2, new Vector3(15, 0, 7));
			});
		var SpawnWave5EnemyLeftMirrored = (LevelScript.Lambda)(() =>
			{
				hub.Spawn(Wave5Enemy1, new Vector3(8, 0, 20));
			});
		var SpawnWave5EnemyRightMirrored = (LevelScript.Lambda)(() =>
			{
				hub.Spawn(Wave5Enemy2, new Vector3(-15, 0, 7));
			});

		time += 660;
		// Each group's single right-side enemy arrives 10 frames after the first of its eight
		// left-side spawns.
		AddLambda(atTime: time + 10, action: SpawnWave5EnemyRight);
		for (int i = 0; i < 8; i++)
		{
			AddLambda(action: SpawnWave5EnemyLeft, atTime: time);
			time += 20;
		}
		time += 140;
		AddLambda(atTime: time + 10, action: SpawnWave5EnemyRightMirrored);
		for (int i = 0; i < 8; i++)
		{
			AddLambda(action: SpawnWave5EnemyLeftMirrored, atTime: time);
			time += 20;
		}
		time += 140;
		AddLambda(atTime: time + 10, action: SpawnWave5EnemyRight);
		for (int i = 0; i < 8; i++)
		{
			AddLambda(action: SpawnWave5EnemyLeft, atTime: time);
			time += 20;
		}
		time += 140;
		AddLambda(atTime: time + 10, action: SpawnWave5EnemyRightMirrored);
		for (int i = 0; i < 8; i++)
		{
			AddLambda(action: SpawnWave5EnemyLeftMirrored, atTime: time);
			time += 20;
		}

		time += 340;
		// With these increments, the flag appears at frame 3740.
		Debug.Log("Mission of level 1 starts at frame " + time);
		AddLambda(atTime: time,
			action: () =>
				{
					hub.Spawn(MissionObject, Vector3.zero); // spawn flag
				});
			
		LevelScript.Lambda SpawnMissionEnemy = () =>
		{
			// For a random value between 0 and 1, x falls between -8 and 8 at the far edge z = 20.
			float x = (hub.NextLocalRandomFloat - 0.5f) * 16f;
			hub.Spawn(MissionEnemy, new Vector3(x, 0f, 20f));
		};
		// The first mission enemy comes at frame 4140, because each loop adds its interval before
		// scheduling; the gaps then shrink from 60 frames to 10.
		time += 340;
		for (int i = 0; i < 5; ++i)
		{
			time += 60;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 50;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 40;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 35;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 30;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 25;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 20;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 5; ++i)
		{
			time += 15;
			AddLambda(SpawnMissionEnemy, time);
		}
		for (int i = 0; i < 35; ++i)
		{
			time += 10;
			AddLambda(SpawnMissionEnemy, time);
		}
		// The last mission enemy spawns at frame 5805, so the boss arrives at 6340.
		time += 535;
		Debug.Log("Boss battle of level 1 starts at frame " + time);
		AddLambda(atTime: time,
			action: () =>
				{
					hub.Spawn(Boss, new Vector3(0, 0, 20));
					// The handler is attached only once the boss exists, and OnBossDefeated
					// removes it, so completion is scheduled once.
					CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
				});
	}

	private void OnBossDefeated(int score)
	{
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
		// Completion is timed from the current frame plus the LevelManager's wait time.
		AddLambda(atTime: hub.FrameNumber + ScriptHub.LevelManager.WaitTimeAfterDefeatingBoss,
			action: () =>
			{
				RaiseLevelCompleteEvent();
			});
	}
	void OnDestroy()
	{
		// The event is static, so the handler is removed here in case the level is destroyed
		// before the boss is defeated.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
	}
}
