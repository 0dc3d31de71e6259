/*
 * Sprays a spiral. At frame 150 it fixes an angle opposite the player. Then, every few frames
 * until frame 310, it steps that angle by a full turn divided by a difficulty-based count and
 * fires a line of bullets at rising speeds. At frame 400 it accelerates along x, away from x = 0.
 */
using UnityEngine;

public class Level2Wave4Enemy2 : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	float angle;
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber == 150) {
			// Set at frame 150 because the first volley also comes at frame 150 and needs this
			// starting angle.
			angle = hub.AngleOfVectorToPlayer() + Mathf.PI;
		}
		
		int timeInBetween = SaveData.Instance.Difficulty * -1 + 3;
		int bulletsInPatter = SaveData.Instance.Difficulty * 10 + 30;
		int numberOfBullets = SaveData.Instance.Difficulty * 2 + 1;
		
		if (hub.FrameNumber >= 150 && hub.FrameNumber < 310 && hub.FrameNumber % timeInBetween == 0) {
			angle += Mathf.PI * 2 / bulletsInPatter;
			Vector3 v = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
			
			for (int i = 0; i < numberOfBullets; i++) {
				GameObject bullet = hub.Spawn(Bullet);
				// Speeds are (i+2)·0.05. Difficulty 0 fires a single bullet at 0.1; difficulty 1
				// fires three, at 0.1, 0.15 and 0.2.
				bullet.GetComponent<CustomPhysics>().Velocity = v * (i+2) * 0.05f;
			}
		}
		
		if (hub.FrameNumber == 400) {
			GetComponent<CustomPhysics>().Acceleration.Set((transform.position.x < 0) ? -0.001f : 0.001f, 0, 0);
		}
	}
}
