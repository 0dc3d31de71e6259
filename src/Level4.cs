/*
 * Scripts level 4 as a timeline. SetUp queues each spawn with AddLambda at an absolute frame, and
 * frameTemp acts as a running cursor, so each wave starts relative to the end of the last. Wave1,
 * Wave2 and Wave4 enemies come first, then the mission object at frame 4900 and the boss at frame
 * 7600. Once the boss is up, its defeat event schedules the level-complete event after a fixed
 * wait.
 */
using UnityEngine;

public class Level4 : LevelScript {
	public GameObject Wave1Enemy, Wave2Enemy, Wave4Enemy, MissionObject, Boss;
	
	protected override void SetUp (){
		//temporary variable for recording the number of frame
		int frameTemp = 0;
		//wave 1
		frameTemp += 60;
		// Wave 1 sends two enemies, at frames 60 and 360, one on each side.
		AddLambda(delegate{
			hub.Spawn(Wave1Enemy, new Vector3(-8, 0, 20));
		}, frameTemp);
		frameTemp += 300;
		AddLambda(delegate{
			hub.Spawn(Wave1Enemy, new Vector3(8, 0, 20));
		}, frameTemp);
		
		//wave 2
		frameTemp += 1000;
		// frameTemp is 1360 here. Fifteen enemies cross left to right every 30 frames, then
		// fifteen cross right to left, ending at 2260.
		for (int i = 0; i < 15; ++i) {
			frameTemp += 30;
			AddLambda(delegate{
				GameObject e1 = (hub.Spawn(Wave2Enemy, new Vector3(-12, 0, 13)));
				e1.GetComponent<CustomPhysics>().Velocity.Set(0.15f, 0, 0);
				e1.GetComponent<Level4Wave2Enemy>().Precise = true;
			}, frameTemp);
		}
		for (int i = 0; i < 15; ++i) {
			frameTemp += 30;
			AddLambda(delegate{
				GameObject e2 = (hub.Spawn(Wave2Enemy, new Vector3(12, 0, 11)));
				e2.GetComponent<CustomPhysics>().Velocity.Set(-0.15f, 0, 0);
				e2.GetComponent<Level4Wave2Enemy>().Precise = true;
			}, frameTemp);
		}
		frameTemp += 100;
		// Each pass schedules a left enemy at frameTemp and its mirror 20 frames later, so the
		// sides alternate every 20 frames.
		for (int i = 0; i < 10; ++i) {
			frameTemp += 40;
			AddLambda(delegate{
				GameObject e1 = hub.Spawn(Wave2Enemy, new Vector3(-12, 0, 4));
				e1.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0, 0.05f);
				e1.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp);
			AddLambda(delegate{
				GameObject e2 = hub.Spawn(Wave2Enemy, new Vector3(12, 0, 4));
				e2.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0, 0.05f);
				e2.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp + 20);
		}
		for (int i = 0; i < 10; ++i) {
			frameTemp += 40;
			AddLambda(delegate{
				GameObject e1 = hub.Spawn(Wave2Enemy, new Vector3(-12, 0, 11));
				e1.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0, -0.05f);
				e1.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp);
			AddLambda(delegate{
				GameObject e2 = hub.Spawn(Wave2Enemy, new Vector3(12, 0, 11));
				e2.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0, -0.05f);
				e2.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp + 20);
		}
		
		//wave 4
		frameTemp += 200;
		// Wave 4 starts at 3360 with divisions + 1 enemies spread in a row across x -10 to 10.
		int divisions = SaveData.Instance.Difficulty * 2 + 4;
		for (int i = 0; i <= divisions; ++i) {
			// x is declared inside the loop, so each delegate captures its own value. With 4
			// divisions the columns sit at -10, -5, 0, 5 and 10.
			float x = -10 + 20f / divisions * i;
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp);
			//stop iteration at the last case to prepare the extra second iteration
			if (i == divisions) break;
			float anotherX = -10 + 20f / divisions * (i + 0.5f); //starting position of another group
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(anotherX, 0, 20));
			}, frameTemp + 100);
		}
		frameTemp += 200;
		// Later rows get denser. A difficulty of 0 gives 5 and then 6 divisions here, so rows of 6
		// and then 7 enemies.
		divisions = SaveData.Instance.Difficulty * 3 + 5;
		for (int i = 0; i <= divisions; ++i) {
			float x = -10 + 20f / divisions * i;
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp);
		}
		frameTemp += 100;
		divisions = SaveData.Instance.Difficulty * 5 + 6;
		for (int i = 0; i <= divisions; ++i) {
			float x = -10 + 20f / divisions * i;
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp);
		}

		
		frameTemp += 300;
		divisions = SaveData.Instance.Difficulty * 2 + 4;
		for (int i = 0; i <= divisions; ++i) {
			float x = -10 + 20f / divisions * i;
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp);
		}
		// Using < divisions keeps the offset group inside -10..10.
		for (int i = 0; i < divisions; ++i) {
			float x = -10 + 20f / divisions * (i + 0.5f); //starting position of another group
			// The offset row arrives 160 frames after the full row, at 4120.
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp + 160);
		}
		// Each of the 4 passes advances 80 frames. It sends a Precise enemy from the left at z -1,
		// then a non-Precise one at z 4 forty frames later.
		for (int i = 0; i < 4; ++i) {
			frameTemp += 80;
			AddLambda(delegate{
				GameObject e1 = hub.Spawn(Wave2Enemy, new Vector3(-12, 0, -1));
				e1.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0, 0.05f);
				e1.GetComponent<Level4Wave2Enemy>().Precise = true;
			}, frameTemp);
			AddLambda(delegate{
				GameObject e1 = hub.Spawn(Wave2Enemy, new Vector3(-12, 0, 4));
				e1.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0, 0.05f);
				e1.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp + 40);
		}
		
		// These rows reuse divisions from the previous row set and start at 4280, after the four
		// passes above. The mirrored passes below then come from the right.
		for (int i = 0; i <= divisions; ++i) {
			float x = -10 + 20f / divisions * i;
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp);
		}
		for (int i = 0; i < divisions; ++i) {
			float x = -10 + 20f / divisions * (i + 0.5f); //starting position of another group
			AddLambda(delegate{
				hub.Spawn(Wave4Enemy, new Vector3(x, 0, 20));
			}, frameTemp + 160);
		}
		for (int i = 0; i < 4; ++i) {
			frameTemp += 80;
			AddLambda(delegate{
				GameObject e2 = hub.Spawn(Wave2Enemy, new Vector3(12, 0, -1));
				e2.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0, 0.05f);
				e2.GetComponent<Level4Wave2Enemy>().Precise = true;
			}, frameTemp);
			AddLambda(delegate{
				GameObject e2 = hub.Spawn(Wave2Enemy, new Vector3(12, 0, 4));
				e2.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0, 0.05f);
				e2.GetComponent<Level4Wave2Enemy>().Precise = false;
			}, frameTemp + 40);
		}
		
		frameTemp += 300;
		Debug.Log("Mission of level 4 starts at frame " + frameTemp);
		// The mission starts at 4900, 300 frames after the last wave-2 pass.
		AddLambda (delegate {
			hub.Spawn(MissionObject, Vector3.zero);
		}, frameTemp);
		//#1 coin mission
		
		//boss
		frameTemp += 2700;
		Debug.Log("Boss battle of level 4 starts at frame " + frameTemp);
		// The handler is attached only when the boss spawns. The event is static, so the handler
		// stays attached until it is removed.
		AddLambda (delegate {
			hub.Spawn(Boss, new Vector3(0, 0, 20));
			CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
		}, frameTemp);
	}
	
	private void OnBossDefeated(int score) {
		// Unsubscribing first means a repeat of the event cannot queue a second completion.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
		// Completion is timed from the current frame, not from the SetUp timeline.
		AddLambda(delegate{
			RaiseLevelCompleteEvent();
		}, hub.FrameNumber + ScriptHub.LevelManager.WaitTimeAfterDefeatingBoss);
	}
	

	private void OnDestroy() {
		// Removing a handler that was never added has no effect, so this behaves the same whether
		// or not the boss has spawned.
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
	}
}
