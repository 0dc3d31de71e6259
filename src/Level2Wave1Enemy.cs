/*
 * At its 40th frame, fires one burst of bullets in random directions at random speeds. The count
 * grows with difficulty: 7 at difficulty 0, and 6 more per level.
 */
using UnityEngine;

public class Level2Wave1Enemy : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber == 40) {
			int numberOfBullets = SaveData.Instance.Difficulty * 6 + 7;
			for (int i = 0; i < numberOfBullets; i++) {
				float a = hub.NextLocalRandomFloat * Mathf.PI * 2;
				float speed = hub.NextLocalRandomFloat * 0.1f + 0.1f;
				Vector3 velocity = new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a));
				
				GameObject bullet = hub.Spawn(Bullet);
				bullet.GetComponent<CustomPhysics>().Velocity = velocity * speed;
			}
		}
	}
}
