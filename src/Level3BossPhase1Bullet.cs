/*
 * While inside the player boundary's collider bounds, this bullet periodically drops a sub-bullet
 * moving along −z at 0.05.
 */
using UnityEngine;

public class Level3BossPhase1Bullet : MonoBehaviour {
	public GameObject SubBullet;
	
	private ScriptHub hub;
	private Bounds bounds;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		// Bounds is a struct, so this copy is not updated if the boundary later moves.
		bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
	}
	
	// Update is called once per frame
	void Update () {
		if (bounds.Contains(transform.position)) {
			// A sub-bullet drops every 35 frames at difficulty 0 and every 15 at difficulty 1.
			int fireFrequency = SaveData.Instance.Difficulty * -20 + 35;
			if (hub.FrameNumber % fireFrequency == 0) {
				GameObject bullet = hub.Spawn(SubBullet);
				bullet.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.05f);
			}
		}
	}
}
