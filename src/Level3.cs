/*
 * Builds level 3 as spawn actions scheduled at frame numbers. A running baseTime advances through
 * wave 1, two rounds of wave 2, a pause, wave 3, the mission object and then the boss. Spawning
 * the boss also subscribes to the boss-defeat event, whose handler schedules the level-complete
 * event after a wait.
 */
using UnityEngine;

public class Level3 : LevelScript {
	public GameObject Wave1Enemy;
	public GameObject Wave2Enemy1;
	public GameObject Wave2Enemy2;
	public GameObject Wave3Enemy1;
	public GameObject Wave3Enemy2;
	
	public GameObject MissionObject;
	
	public GameObject Boss;

	protected override void SetUp() {
		int baseTime = 0;
		
		{
			// Wave 1 spawns at frame 60, and the next section starts 840 frames later, at 900.
			baseTime += 60;
			AddLambda(() => {
				hub.Spawn(Wave1Enemy, new Vector3(-12, 0, 6));
			}, baseTime);
			baseTime += 840;
		}
		
		{
			for (int j = 0; j < 2; j++) {
				// Each round waits 360 frames, then spawns twenty Wave2Enemy2 12 frames apart plus
				// three Wave2Enemy1 120 frames apart on one side. It then repeats this on the
				// other side. Rounds start at 1260/1620 and 1980/2340.
				baseTime += 360;
				for (int i = 0; i < 20; i++) {
					AddLambda(() => {
						hub.Spawn(Wave2Enemy2, new Vector3(8 - hub.NextLocalRandomFloat * 8, 0, 20));
					}, baseTime + 12 * i);
				}
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(-8, 0, 20));
				}, baseTime);
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(-5, 0, 20));
				}, baseTime + 120);
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(-2, 0, 20));
				}, baseTime + 240);
				
				baseTime += 360;
				for (int i = 0; i < 20; i++) {
					AddLambda(() => {
						hub.Spawn(Wave2Enemy2, new Vector3(-8 + hub.NextLocalRandomFloat * 8, 0, 20));
					}, baseTime + 12 * i);
				}
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(2, 0, 20));
				}, baseTime);
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(5, 0, 20));
				}, baseTime + 120);
				AddLambda(() => {
					hub.Spawn(Wave2Enemy1, new Vector3(8, 0, 20));
				}, baseTime + 240);
			}
		}
		
		{
			baseTime += 360;
		}
		
		{
			baseTime += 240;
			AddLambda(() => {
				for (int i = 0; i < 4; i++) {
					// Wave 3 spawns at frame 2940: eight enemies in two columns at x = ±10. The
					// single Wave3Enemy2 follows at 3440.
					hub.Spawn(Wave3Enemy1, new Vector3(-10, 0, 21+6*i));
					hub.Spawn(Wave3Enemy1, new Vector3(10, 0, 21+6*i));
				}
			}, baseTime);
			baseTime += 500;
			
			AddLambda(() => {
				hub.Spawn(Wave3Enemy2, new Vector3(0, 0, 18));
			}, baseTime);
			baseTime += 1000;
		}
		
		{
			// Logs 4440; the mission object spawns 120 frames later, at 4560, and the boss at
			// 7260.
			Debug.Log("Mission of level 3 starts at frame " + baseTime);
			baseTime += 120;
			AddLambda(() => {
				hub.Spawn(MissionObject, Vector3.zero);
			}, baseTime);
			baseTime += 2700;
		}
		
		{
			Debug.Log("Boss battle of level 3 starts at frame " + baseTime);
			AddLambda(() => {
				hub.Spawn(Boss, new Vector3(0, 0, 20));
				// The handler is attached only when the boss appears. OnDestroy removes it if this
				// object goes away first.
				CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
			}, baseTime);
		}
	}

	private void OnBossDefeated(int score) {
		// Unsubscribing first means a repeated defeat event cannot schedule a second completion.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
		AddLambda(() => {
			RaiseLevelCompleteEvent();
		}, hub.FrameNumber + ScriptHub.LevelManager.WaitTimeAfterDefeatingBoss);
	}

	private void OnDestroy() {
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
	}
}
