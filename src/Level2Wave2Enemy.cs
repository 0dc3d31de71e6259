/*
 * Between frames 60 and 235, fires a pair of bullets, one towards −z and one towards +z, on frames
 * where the frame number modulo a difficulty-based gap equals 25.
 */
using UnityEngine;

public class Level2Wave2Enemy : MonoBehaviour {
	public GameObject Bullet;

	private ScriptHub hub;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
		int timeInBetween = SaveData.Instance.Difficulty * -15 + 50;
		// At difficulty 0 the gap is 50, so it fires at frames 75, 125, 175 and 225. At difficulty
		// 1 the gap is 35, giving 60, 95, … 235.
		if (hub.FrameNumber >= 60 && hub.FrameNumber <= 235 && hub.FrameNumber % timeInBetween == 25) {
			GameObject bullet = hub.Spawn(Bullet);
			bullet.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.05f);
			
			bullet = hub.Spawn(Bullet);
			bullet.GetComponent<CustomPhysics>().Velocity.Set(0, 0, 0.05f);
		}
	}
}
