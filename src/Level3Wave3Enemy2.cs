/*
 * Drives an enemy that dives in, stops at frame 40, fires a rotating ring of bullets one direction
 * per shot from frame 60, and accelerates away from frame 1000. Above Casual, each direction gets
 * two faster copies, so it forms a short line.
 */
using UnityEngine;

public class Level3Wave3Enemy2 : MonoBehaviour {
	public GameObject Bullet;
	private ScriptHub hub;
	private CustomPhysics physics;
	private float angle;
	// Use this for initialization
	private void Start () {
		hub = GetComponent<ScriptHub> ();
		physics = GetComponent<CustomPhysics> ();
	}
	
	// Update is called once per frame
	private void Update () {
		switch (hub.FrameNumber) {
		case 0:
			physics.Velocity.Set (0, 0, -0.4f);
			physics.Acceleration.Set (0, 0, 0.01f);
			break;
		// Starting at -0.4 and adding 0.01 per frame, the speed reaches zero at frame 40, where
		// this case pins it.
		case 40: //begin to slow down
			physics.Velocity.Set (0, 0, 0);
			physics.Acceleration.Set (0, 0, 0);
			break;
		case 1000: //begin to exit
			physics.Acceleration.Set (0, 0, 0.02f);
			break;
		}
		int bulletNumber = SaveData .Instance.Difficulty * 8 + 12;
		int interval = SaveData .Instance.Difficulty * -2 + 4;
		if (hub.FrameNumber >= 60 && hub.FrameNumber % interval == 0) {
			// index walks from 0 to bulletNumber-1, one value per shot. A difficulty of 0 gives 12
			// directions 30 degrees apart, one every 4 frames, so a ring takes 48 frames.
			int index = (hub.FrameNumber - 60) / interval % bulletNumber;
			//determine the direction
			if (index == 0) {
				// angle is kept in a field and refreshed only at index 0, so each ring keeps one
				// base direction. Frame 60 gives index 0, so it is set before first use.
				angle = hub.AngleOfVectorToPlayer () + Mathf.PI;
			}
			float theta = angle + Mathf.PI * 2 * index / bulletNumber;
			Vector3 dir = new Vector3 (Mathf.Cos (theta), 0, Mathf.Sin (theta));
			GameObject ball = hub.Spawn (Bullet);
			ball.GetComponent<CustomPhysics> ().Velocity = dir * 0.1f;
			if (SaveData.Instance.Difficulty > SaveData.DifficultyLevel.Casual) {
				ball = hub.Spawn (Bullet);
				ball.GetComponent<CustomPhysics> ().Velocity = dir * 0.15f;
				ball = hub.Spawn (Bullet);
				ball.GetComponent<CustomPhysics> ().Velocity = dir * 0.2f;
			}
		}

	}
}
