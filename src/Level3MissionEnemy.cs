/*
 * Moves among eight fixed points in a cycle. Each leg takes one difficulty-based interval and ends
 * at rest, and one aimed bullet is fired as each leg begins. At frame 1800 the enemy stops and
 * accelerates along +z.
 */
using UnityEngine;

public class Level3MissionEnemy : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	private CustomPhysics physics;
	
	private Vector3[] movementTargets = {
		new Vector3(-4, 0, -3),
		new Vector3(8, 0, 9),
		new Vector3(-8, 0, 9),
		new Vector3(4, 0, -3),
		new Vector3(4, 0, 13),
		new Vector3(-8, 0, 1),
		new Vector3(8, 0, 1),
		new Vector3(-4, 0, 13)
	};
	
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		physics = GetComponent<CustomPhysics>();
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber == 1800) {
			physics.Velocity.Set(0, 0, 0);
			physics.Acceleration.Set(0, 0, 0.02f);
			return;
		}
		if (hub.FrameNumber > 1800) return;
		// The leg takes 120 frames at difficulty 0, 80 at difficulty 1 and 40 at difficulty 2.
		int timeInBetween = SaveData.Instance.Difficulty * -40 + 120;
		if (hub.FrameNumber % timeInBetween == 0) {
			Vector3 target = movementTargets[(hub.FrameNumber / timeInBetween) % movementTargets.Length];
			float distance = Vector3.Distance(transform.position, target);
			// Braking from v0 to rest over T frames covers a·T²/2, so a = 2d/T² and v0 = a·T. For
			// example, d = 12 and T = 120 give a ≈ 0.00167 and v0 = 0.2.
			float deceleration = distance / (0.5f * timeInBetween * timeInBetween);
			
			// Acceleration points away from the target and velocity points toward it, so the enemy
			// decelerates as it approaches.
			physics.Acceleration = Vector3.Normalize(transform.position - target) * deceleration;
			physics.Velocity = -physics.Acceleration * timeInBetween;
			
			GameObject bullet = hub.Spawn(Bullet);
			bullet.GetComponent<CustomPhysics>().Velocity = hub.UnitVectorToPlayer() * 0.15f;
		}
	}
}
