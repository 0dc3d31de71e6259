/*
 * From frame 100, fires a capped number of volleys at a difficulty-based interval. Each volley is
 * a 120-degree fan aimed at the player, with speeds that ramp across the fan; the ramp flips
 * direction every volley. At frame 400 the enemy starts accelerating along x, away from x = 0.
 */
using UnityEngine;

public class Level2Wave4Enemy1 : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;

	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
		int timeInBetween = SaveData.Instance.Difficulty * -10 + 30;
		float bulletSpeed = SaveData.Instance.Difficulty * 0.05f + 0.1f;
		// The last test caps volleys at 2·difficulty+6. At difficulty 0 the gap is 30, so the six
		// volleys fall at frames 120 through 270.
		if (hub.FrameNumber >= 100 && hub.FrameNumber % timeInBetween == 0
			&& (hub.FrameNumber - 100) / timeInBetween < SaveData.Instance.Difficulty * 2 + 6)
		{
			bool reverse = ((hub.FrameNumber - 100) / timeInBetween) % 2 == 0;
			
			float angleOfVectorToPlayer = hub.AngleOfVectorToPlayer();
			
			int numberOfBullets = SaveData.Instance.Difficulty * 6 + 7;
			// The bullet count is always odd, so i running from −n/2 to n/2 yields exactly n
			// bullets. With n = 7 they sit 20 degrees apart.
			float angleInBetween = Mathf.PI * 2.0f / 3 / (numberOfBullets-1);
			for (int i = -numberOfBullets/2; i <= numberOfBullets/2; i++) {
				float currentAngle = angleOfVectorToPlayer + angleInBetween * i;
				Vector3 velocity = new Vector3(Mathf.Cos(currentAngle), 0, Mathf.Sin(currentAngle));
				
				GameObject bullet = hub.Spawn(Bullet);
				// Speed changes by 0.015 per step from the centre. At difficulty 0, speeds run
				// from 0.055 to 0.145.
				bullet.GetComponent<CustomPhysics>().Velocity = velocity * (bulletSpeed + (reverse ?i:-i) * 0.015f);
			}
		}
		
		if (hub.FrameNumber == 400) {
			GetComponent<CustomPhysics>().Acceleration.Set((transform.position.x < 0) ? -0.001f : 0.001f, 0, 0);
		}
	}
}
