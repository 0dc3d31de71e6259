/*
 * At frame 60, fires a fan of bullets at speed 0.1, centred on the player's direction. The bullets
 * are spaced π/25 apart, and their count is random within a difficulty-based bound.
 */
using UnityEngine;

public class Level2Wave3Enemy : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber == 60) {
			// At difficulty 0 the modulus is 1, so exactly one bullet is fired.
			int numberOfBullets = (hub.NextLocalRandom % (SaveData.Instance.Difficulty * 4 + 1)) + 1;
			
			// The fan spans n−1 gaps, and starting half of that before the player's angle centres
			// it. For example, with 3 bullets the first goes at the player angle − π/25.
			float fanWidth = (numberOfBullets-1) * Mathf.PI / 25.0f;
			float angleOfPlayer = hub.AngleOfVectorToPlayer();
			float currentAngle = angleOfPlayer - fanWidth * 0.5f;
			
			for (int i = 0; i < numberOfBullets; i++) {
				GameObject bullet = hub.Spawn(Bullet);
				Vector3 velocity = new Vector3(Mathf.Cos(currentAngle), 0, Mathf.Sin(currentAngle));
				bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.1f;
				
				currentAngle += Mathf.PI / 25.0f;
			}
		}
	}
}
