/*
 * Moves down along −z at 0.1. It fires bullet rings at frames 60 and 140, plus 220 on Hardcore or
 * above. At frame 200 it accelerates sideways along x, away from x = 0.
 */
using UnityEngine;

public class Level3Wave2Enemy1 : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	private CustomPhysics physics;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		physics = GetComponent<CustomPhysics>();
	}
	
	// Update is called once per frame
	void Update () {
		switch (hub.FrameNumber) {
		case 0:
			physics.Velocity.Set(0, 0, -0.1f);
			break;
		case 200:
			physics.Acceleration.Set((transform.position.x < 0) ? -0.01f : 0.01f, 0, 0);
			break;
		case 60:
		case 140:
		case 220:
			// The frame-220 ring is skipped below Hardcore.
			if (hub.FrameNumber == 220 && SaveData.Instance.Difficulty < SaveData.DifficultyLevel.Hardcore) break;
			// At difficulty 0, each ring is 10 bullets 36 degrees apart at speed 0.05.
			int numberOfBullets = SaveData.Instance.Difficulty * 15 + 10;
			
			for (int i = 0; i < numberOfBullets; i++) {
				float angle = Mathf.PI * 2 * i / numberOfBullets;
				
				GameObject bullet = hub.Spawn(Bullet);
				
				bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.05f;
			}
			break;
		}
	}
}
