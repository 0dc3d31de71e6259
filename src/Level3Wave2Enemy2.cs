/*
 * Dives along −z while braking, then stops at frame 40. It fires an aimed bullet at frame 50, and
 * on Hardcore or above also at 90, 130 and 170 along that same angle. From frame 200 it
 * accelerates along +z.
 */
using UnityEngine;

public class Level3Wave2Enemy2 : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	private CustomPhysics physics;
	private float angle;
	
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		physics = GetComponent<CustomPhysics>();
	}
	
	// Update is called once per frame
	void Update () {
		switch (hub.FrameNumber) {
		case 0:
			// Braking at 0.01 per frame cancels −0.4 in 40 frames, which matches the stop set at
			// frame 40.
			physics.Velocity.Set(0, 0, -0.4f);
			physics.Acceleration.Set(0, 0, 0.01f);
			break;
		case 40:
			physics.Velocity.Set(0, 0, 0);
			physics.Acceleration.Set(0, 0, 0);
			break;
		case 200:
			physics.Acceleration.Set(0, 0, 0.02f);
			break;
		case 50:
		case 90:
		case 130:
		case 170:
			if (hub.FrameNumber == 50) {
				// The angle is fixed at frame 50, so later shots repeat it rather than re-aiming.
				angle = hub.AngleOfVectorToPlayer();
			}
			else if (SaveData.Instance.Difficulty < SaveData.DifficultyLevel.Hardcore) {
				break;
			}
			
			// The speed is 0.08 at difficulty 0 and rises by 0.04 per level.
			float bulletSpeed = SaveData.Instance.Difficulty * 0.04f + 0.08f;
			
			GameObject bullet = hub.Spawn(Bullet);
			bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * bulletSpeed;
			break;
		}
	}
}
