/*
 * Moves between four points, one 100-frame leg each, ending each leg at rest. Meanwhile it fires a
 * rotating three-way spiral: every few frames it fires a short arc of bullets at the base angle or
 * a third of a turn to either side, cycling through the three, and advances the base angle by 0.1
 * radians.
 */
using UnityEngine;

public class Level3Wave1Enemy : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	private CustomPhysics physics;

	private float angle;
	
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		physics = GetComponent<CustomPhysics>();
		angle = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber % 100 == 0) {
			Vector3 target = Vector3.zero;
			
			// The points cycle (8,13), (8,7), (−8,13), (−8,7).
			switch ((hub.FrameNumber / 100) % 4) {
			case 0:
				target.Set(8, 0, 13);
				break;
			case 1:
				target.Set(8, 0, 7);
				break;
			case 2:
				target.Set(-8, 0, 13);
				break;
			case 3:
				target.Set(-8, 0, 7);
				break;
			}
			
			float distance = Vector3.Distance(transform.position, target);
			// 10000 is 100², so this is a = 2d/T² for a 100-frame leg. Setting velocity to a·100
			// brings the enemy to rest at the target.
			float deceleration = distance / (0.5f * 10000);
			
			physics.Acceleration = Vector3.Normalize(transform.position - target) * deceleration;
			physics.Velocity = -physics.Acceleration * 100;
		}
		
		int fireFrequency = SaveData.Instance.Difficulty * -1 + 3;
		int bulletCount = SaveData.Instance.Difficulty * 2 + 1;
		// At difficulty 0 it fires every 3 frames; at difficulty 1, every 2.
		if (hub.FrameNumber % fireFrequency == 0) {
			float a = angle;
			// The offsets cycle 0, +120 degrees, −120 degrees, giving three spiral arms.
			switch ((hub.FrameNumber / fireFrequency) % 3) {
			case 0:
				break;
			case 1:
				a += Mathf.PI * 2.0f / 3;
				break;
			case 2:
				a -= Mathf.PI * 2.0f / 3;
				break;
			}
			angle += 0.1f;
			
			// Each shot is an arc of 2·difficulty+1 bullets spaced 0.05 radians apart.
			for (int i = 0; i < bulletCount; i++) {
				GameObject bullet = hub.Spawn(Bullet);
				
				bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(a + 0.05f * i), 0, Mathf.Sin(a + 0.05f * i)) * 0.1f;
			}
		}
	}
}
