/*
 * Wave 1 enemy that flies toward the centre, slows to a stop, fires one fan along its inward
 * direction and then curves off sideways.
 */
using UnityEngine;

public class Level5Wave1Enemy : MonoBehaviour
{
	public GameObject Bullet;

	private CustomPhysics	physics;
	private ScriptHub		hub;
	private Vector3			initialDirection;
	private float			initialAngle;

	void Start()
	{
		physics = GetComponent<CustomPhysics>();
		hub = GetComponent<ScriptHub>();
	}

	void Update()
	{
		switch (hub.FrameNumber)
		{
		case 0:
			initialDirection = (Vector3.zero - transform.position).normalized;
			initialAngle = Mathf.Atan2(initialDirection.z, initialDirection.x);
			// Starting at 0.35 and slowing by 0.0035, the enemy reaches zero speed after 100
			// frames if CustomPhysics applies acceleration once per frame, which is when the fan
			// fires.
			physics.Velocity = initialDirection * 0.35f;
			physics.Acceleration = initialDirection * -0.0035f;
			break;

		case 100:
			// Fires 2k+1 bullets diff apart around the inward direction: 7 bullets 0.2 rad apart
			// at difficulty 0.
			int k = SaveData.Instance.Difficulty * 2 + 3;
			float diff = SaveData.Instance.Difficulty * -0.1f + 0.2f;
			float speed = SaveData.Instance.Difficulty * 0.03f + 0.12f;
			for (int i = -k; i <= k; i++)
			{
				GameObject spawned = hub.Spawn(Bullet);
				CustomPhysics bulletPhysics = spawned.GetComponent<CustomPhysics>();

				float angle = initialAngle + i * diff;
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				bulletPhysics.Velocity = velocity * speed;
			}

			// immediately start accelerating sideways (now until it goes off screen)
			// random between right and left
			Vector3 acceleration = initialDirection;
			// Swapping x and z with one sign flipped gives one of the two perpendiculars in the
			// x-z plane.
			if (hub.NextLocalRandom % 2 == 0)
			{
				acceleration.Set(-acceleration.z, acceleration.y, acceleration.x);
			}
			else
			{
				acceleration.Set(acceleration.z, acceleration.y, -acceleration.x);
			}
			physics.Acceleration = acceleration * 0.0005f;
			break;
		}
	}
}
