/*
 * Wave 2 enemy that fires fans toward the player every 20 frames from frame 100 to 400, then
 * accelerates sideways at frame 500.
 */
using UnityEngine;

public class Level5Wave2Enemy : MonoBehaviour
{
	public GameObject Bullet;

	private ScriptHub hub;

	void Start()
	{
		hub = GetComponent<ScriptHub>();
	}

	void Update()
	{
		bool shoot = false;
		bool inverseAngleOfBullets = false;

		switch (hub.FrameNumber)
		{
		case 100:
		case 140:
		case 180:
		case 220:
		case 260:
		case 300:
		case 340:
		case 380:
			shoot = true;
			inverseAngleOfBullets = true;
			break;
		case 120:
		case 160:
		case 200:
		case 240:
		case 280:
		case 320:
		case 360:
		case 400:
			shoot = true;
			inverseAngleOfBullets = false;
			break;
		case 500:
			// The enemy accelerates along x toward the side it sits on, so lanes -9 and -3 go left
			// and 3 and 9 go right.
			GetComponent<CustomPhysics>().Acceleration.Set(transform.position.x < 0 ? -0.001f : 0.001f, 0, 0);
			break;
		default:
			break;
		}

		// Below difficulty 1, only the volleys before frame 300 are fired.
		if (SaveData.Instance.Difficulty < 1 && hub.FrameNumber >= 300)
		{
			shoot = false;
		}

		if (shoot)
		{
			float initialAngle = hub.AngleOfVectorToPlayer();

			// At difficulty 0, k = 10 gives 11 bullets (i from -5 to 5) spaced (2π/3)/9 apart,
			// spanning about ±67 degrees.
			int k = SaveData.Instance.Difficulty * 7 + 10;
			float diff = (2 * Mathf.PI / 3) / (k - 1);
			float speed = SaveData.Instance.Difficulty * 0.05f + 0.1f;

			for (int i = -k / 2; i <= k / 2; i++)
			{
				float angle = initialAngle + diff * i;
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				GameObject spawned = hub.Spawn(Bullet);
				// Speed changes by 0.015 per step across the fan, from 0.025 to 0.175 at
				// difficulty 0. The fast edge swaps sides on alternate volleys.
				spawned.GetComponent<CustomPhysics>().Velocity = velocity * (speed + (inverseAngleOfBullets ? i : -i) * 0.015f);
			}
		}
	}
}
