/*
 * Drives an enemy that flies along -z, brakes to a halt, fires bullet pairs on a difficulty-scaled
 * beat from frame 150, and accelerates away from frame 1500, all keyed to hub.FrameNumber.
 */
using UnityEngine;

public class Level3Wave3Enemy1 : MonoBehaviour {
	public GameObject Bullet;
	private ScriptHub hub;
	private CustomPhysics physics;
	private float sign;
	
	private void Start () {
		hub = GetComponent<ScriptHub> ();
		physics = GetComponent<CustomPhysics>();
	}

	// Update is called once per frame
	private void Update () {
		switch (hub.FrameNumber) {
		case 0:
			physics.Velocity.Set(0, 0, -0.2f);
			physics.Acceleration.Set(0, 0, 0);
			// sign is +1 on the left half and -1 on the right, so both bullets in each pair drift
			// in x toward the middle.
			sign = (transform.position.x < 0) ? 1f : -1f;
			break;
		case 140: //begin to slow down
			// Acceleration 0.01 over the 20 frames to 160 cancels the -0.2 velocity exactly, and
			// frame 160 then zeroes both.
			physics.Acceleration.Set(0, 0, 0.01f);
			break;
		case 160:
			physics.Acceleration.Set(0, 0, 0);
			physics.Velocity.Set(0, 0, 0);
			break;
		case 1500: //begin to exit
			physics.Acceleration.Set(0, 0, 0.02f);
			break;
		}
		// A difficulty of 0 gives a pair every 150 frames and a difficulty of 1 gives one every
		// 50.
		int interval = SaveData .Instance.Difficulty * -100 + 150;
		if (hub.FrameNumber >= 150 && hub.FrameNumber % interval == 0) {
			GameObject ball = hub.Spawn (Bullet);
			ball.GetComponent<CustomPhysics> ().Velocity.Set (0.03f * sign, 0, 0.03f);
			ball = hub.Spawn (Bullet);
			ball.GetComponent<CustomPhysics> ().Velocity.Set (0.03f * sign, 0, -0.03f);
		}
	}
}
