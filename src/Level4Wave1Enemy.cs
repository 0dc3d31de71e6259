/*
 * Moves an enemy in to a stop, fires volleys at the player between frames 80 and 800, then
 * accelerates out.
 */
using UnityEngine;

public class Level4Wave1Enemy : MonoBehaviour {
	public GameObject Bullet, BulletBio;
	private ScriptHub hub;
	private CustomPhysics physics;
	
	private void Start () {
		hub = GetComponent<ScriptHub> ();
		physics = GetComponent<CustomPhysics> ();
	}
	
	// Update is called once per frame
	private void Update () {
		switch (hub.FrameNumber) {
			case 0:
				physics.Velocity.Set (0, 0, -0.2f);
				// Starting at -0.2 and adding 0.0025 per frame, the speed reaches zero at frame
				// 80, where it is pinned.
				physics.Acceleration.Set (0, 0, 0.0025f);
				break;
			case 80: //begin to slow down
				physics.Velocity.Set (0, 0, 0);
				physics.Acceleration.Set (0, 0, 0);
				break;
			case 800: //begin to exit
				physics.Acceleration.Set (0, 0, 0.01f);
				break;
		}
		// The strict bounds give volleys at 120, 180 and so on up to 780, twelve in all. Each
		// volley is one enlarged aimed bullet plus bulletNumber scattered ones.
		if (hub.FrameNumber > 80 && hub.FrameNumber < 800 && hub.FrameNumber % 60 == 0) {
			GameObject mainBullet = hub.Spawn(Bullet);
			 //bullet is a little bit faster as the level progress
			float speed = SaveData.Instance.Difficulty * 0.1f + 0.2f;
			mainBullet.transform.localScale = new Vector3(4, 4, 4);
			mainBullet.GetComponent<CustomPhysics>().Velocity = hub.UnitVectorToPlayer() * speed;
			
			int bulletNumber = SaveData.Instance.Difficulty * 3 + 2;
			for (int i = 0; i < bulletNumber; ++i) {
				GameObject subBullet = hub.Spawn(BulletBio);
				// Each sub-bullet's angle is shifted from the aim by NextLocalRandomFloat - 0.5.
				float angle = hub.AngleOfVectorToPlayer() + hub.NextLocalRandomFloat - 0.5f;
				speed = hub.NextLocalRandomFloat * 0.05f +  0.1f; //0.1 ~ 0.15
				subBullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * speed;
			}
		}
	}
}
