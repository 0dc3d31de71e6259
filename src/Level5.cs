/*
 * Builds the level's whole spawn timeline once in SetUp: a running frame counter moves through
 * four enemy waves, the mission object and enemy, and the boss, and each spawn is queued with
 * AddLambda at its frame. Closures set each spawned enemy's starting velocity right after
 * hub.Spawn. The boss spawn also subscribes to the static boss-defeated event, and that handler
 * queues the level-complete event.
 */
using UnityEngine;

public class Level5 : LevelScript
{
	public GameObject Wave1Enemy;
	public GameObject Wave2Enemy;
	public GameObject Wave3Enemy;
	public GameObject Wave4Enemy;
	public GameObject MissionObject;
	public GameObject MissionEnemy;
	public GameObject Boss;

	protected override void SetUp()
	{
		int frameNumber = 0;

		// Wave 1
		frameNumber += 100;
		for (int i = 0; i < 40; i++)
		{
			frameNumber += 15;
			AddLambda(() => {
				// Scaling the random float by π means a float in [0, 1) puts the spawn on the
				// positive-z half of a radius-20 circle.
				float angle = hub.NextLocalRandomFloat * Mathf.PI;
				Vector3 position = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				hub.Spawn(Wave1Enemy, position * 20.0f);
			}, frameNumber);
		}

		// Wave 2
		for (int j = 0; j < 4; j++)
		{
			frameNumber += 120;
			// x is declared inside the loop, so each closure keeps its own lane (-9, -3, 3, 9),
			// spawned at frames 820, 1060, 1300 and 1540.
			float x = -9.0f + 6 * j;
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave2Enemy, new Vector3(x, 0.0f, 20.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(0.0f, 0.0f, -0.03f);
			}, frameNumber);
			frameNumber += 120;
		}

		// Wave 3
		frameNumber += 500;
		AddLambda(() => {
			hub.Spawn(Wave3Enemy, new Vector3(-12.0f, 0.0f, 6.0f));
		}, frameNumber);

		// Wave 4
		frameNumber += 1000;
		// Three groups of ten pairs, 40 frames apart: each left spawn is followed 20 frames later
		// by its mirrored right partner, first moving straight across, then drifting toward +z,
		// then toward -z, leaving frameNumber at 4360.
		for (int i = 0; i < 10; i++)
		{
			frameNumber += 40;
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(-12.0f, 0.0f, 13.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(0.1f, 0.0f, 0.0f);
			}, frameNumber);
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(12.0f, 0.0f, 11.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(-0.1f, 0.0f, 0.0f);
			}, frameNumber + 20);
		}
		for (int i = 0; i < 10; i++)
		{
			frameNumber += 40;
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(-12.0f, 0.0f, 4.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(0.08f, 0.0f, 0.04f);
			}, frameNumber);
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(12.0f, 0.0f, 4.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(-0.08f, 0.0f, 0.04f);
			}, frameNumber + 20);
		}
		for (int i = 0; i < 10; i++)
		{
			frameNumber += 40;
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(-12.0f, 0.0f, 11.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(0.08f, 0.0f, -0.04f);
			}, frameNumber);
			AddLambda(() => {
				GameObject spawned = hub.Spawn(Wave4Enemy, new Vector3(12.0f, 0.0f, 11.0f));
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(-0.08f, 0.0f, -0.04f);
			}, frameNumber + 20);
		}

		// Mission
		frameNumber += 300;
		// With the counts above this logs 4660; the mission enemy follows at 4810 and the boss at
		// 7410.
		Debug.Log("Mission of level 5 starts at frame " + frameNumber);
		AddLambda(() => {
			hub.Spawn(MissionObject, Vector3.zero);
		}, frameNumber);
		frameNumber += 150;
		AddLambda(() => {
			hub.Spawn(MissionEnemy, new Vector3(0.0f, 0.0f, 20.0f));
		}, frameNumber);
		frameNumber += 2600;

		// Boss
		Debug.Log("Boss battle of level 5 starts at frame " + frameNumber);
		AddLambda(() => {
			hub.Spawn(Boss, new Vector3(0.0f, 0.0f, 20.0f));
			CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
		}, frameNumber);
	}

	private void OnBossDefeated(int score)
	{
		// Removing the handler first means a later raise of the event cannot queue a second
		// completion.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
		AddLambda(() => {
			RaiseLevelCompleteEvent();
		}, hub.FrameNumber + ScriptHub.LevelManager.WaitTimeAfterDefeatingBoss);
	}

	private void OnDestroy()
	{
		// The event is static, so without this the destroyed level script would stay subscribed.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
	}
}
