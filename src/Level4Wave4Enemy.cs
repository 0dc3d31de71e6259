/*
 * Brings an enemy down to a brief stop, fires a burst of -z bullets of rising speed, then sends it
 * away from frame 160.
 */
using UnityEngine;

public class Level4Wave4Enemy : MonoBehaviour {
	public GameObject Bullet;
	private ScriptHub hub;
	private CustomPhysics physics;
	
	private void Start () {
		hub = GetComponent<ScriptHub> ();
		physics = GetComponent<CustomPhysics> ();
	}
	
	private void Update () {
		switch (hub.FrameNumber) {
			case 0:
				physics.Velocity.Set (0, 0, -0.2f);
				physics.Acceleration.Set (0, 0, 0.0025f);
				break;
			case 80: //begin to slow down
				physics.Velocity.Set (0, 0, 0);
				physics.Acceleration.Set (0, 0, 0);
				break;
			case 160: //begin to exit
				physics.Acceleration.Set (0, 0, 0.01f);
				break;
		}
		int interval = SaveData .Instance.Difficulty * -1 + 2;
		if (hub.FrameNumber >= 90 && hub.FrameNumber <= 100 && hub.FrameNumber % interval == 0) {
			GameObject bullet = hub.Spawn(Bullet);
			// Integer division counts the shots. A difficulty of 0 gives interval 2, so shots fire
			// at 90, 92 and so on up to 100: six bullets with speeds from 0.08 to 0.18.
			bullet.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.08f - (hub.FrameNumber - 90) / interval * 0.02f);
		}
	}
}
