using UnityEngine;

/// <summary>
/// Mission enemy that flies in toward the origin, stops, then circles the origin while firing at
/// the player.
/// </summary>
public class Level2MissionEnemy : MonoBehaviour {
	public GameObject Bullet;

	CustomPhysics physics;
	ScriptHub hub;
	
	Vector3 initialDirection;
	float distanceToOrigin;
	
	float angleOfSelf;
	
	// Use this for initialization
	void Start () {
		physics = GetComponent<CustomPhysics>();
		hub = GetComponent<ScriptHub>();
		
		// Unit direction from the spawn point toward the origin; the angle below is the spawn
		// point's own in the x-z plane, so the orbit starts on the side where the enemy stops.
		initialDirection = -transform.position.normalized;
		
		angleOfSelf = Mathf.Atan2(-initialDirection.z, -initialDirection.x);
	}
	
	// Update is called once per frame
	void Update () {
		switch (hub.FrameNumber) {
		case 0:
			physics.Velocity = initialDirection * 0.3f;
			// Deceleration of 0.004 per frame against 0.3 per frame leaves about 0.06 per frame at
			// frame 60, when motion stops.
			physics.Acceleration = initialDirection * (-0.004f);
			break;
			
		case 60:
			physics.Velocity = new Vector3(0, 0, 0);
			physics.Acceleration = new Vector3(0, 0, 0);
			
			// The orbit radius is fixed at wherever the enemy stopped.
			distanceToOrigin = transform.position.magnitude;
			break;
			
		case 1900:
			physics.Acceleration = initialDirection * (-0.006f);
			break;
		}
		
		// Difficulty 0 fires every 180 frames, 1 every 120, and 2 every 60.
		int fireFrequency = SaveData.Instance.Difficulty * -60 + 180;
		if (hub.FrameNumber >= 180 && hub.FrameNumber < 1860 && hub.FrameNumber % fireFrequency == 0) {
			float bulletSpeed = SaveData.Instance.Difficulty * 0.02f + 0.05f;
			
			GameObject bullet = hub.Spawn(Bullet);
			bullet.GetComponent<CustomPhysics>().Velocity = hub.UnitVectorToPlayer() * bulletSpeed;
		}
		
		// The orbit's angular speed ramps up in 0.001 steps every 10 frames, then holds at 0.005
		// rad per frame until frame 1900.
		if (hub.FrameNumber >= 120 && hub.FrameNumber < 1900) {
			if (hub.FrameNumber <= 130) {
				angleOfSelf += 0.001f;
			}
			else if (hub.FrameNumber <= 140) {
				angleOfSelf += 0.002f;
			}
			else if (hub.FrameNumber <= 150) {
				angleOfSelf += 0.003f;
			}
			else if (hub.FrameNumber <= 160) {
				angleOfSelf += 0.004f;
			}
			else {
				angleOfSelf += 0.005f;
			}
			// Position is set directly, overriding the zero velocity set at frame 60.
			transform.position = new Vector3(Mathf.Cos(angleOfSelf), 0, Mathf.Sin(angleOfSelf)) * distanceToOrigin;
		}
	}
}
