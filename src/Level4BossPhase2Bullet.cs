/*
 * Makes a bullet that splits off two sub-bullets, one moving left and one right along x, at an
 * interval it draws on its first frame.
 */
using UnityEngine;

public class Level4BossPhase2Bullet : MonoBehaviour {
	public GameObject SubBullet;
	
	private ScriptHub hub;
	private int interval;
	
	private void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	private void Update () {
		if (hub.FrameNumber == 0) {
			// The random part, 0 to 5 when NextLocalRandom is non-negative, keeps sibling bullets
			// out of step. A difficulty of 0 gives intervals of 24 to 29.
			interval = hub.NextLocalRandom % 6 + SaveData.Instance.Difficulty * -12 + 24;
		}
		else if (hub.FrameNumber % interval == 0) {
			GameObject bullet = hub.Spawn(SubBullet);
			bullet.GetComponent<CustomPhysics>().Velocity.Set(-0.05f, 0, 0);
			bullet = hub.Spawn(SubBullet);
			bullet.GetComponent<CustomPhysics>().Velocity.Set(0.05f, 0, 0);
		}
	}
}
