/*
 * When this bullet is outside the player boundary's bounds near the left, right or far (+z) edge,
 * it spawns a laser pointing inward, perpendicular to that edge, then deactivates itself. Outside
 * anywhere else, it does nothing.
 */
using UnityEngine;

public class Level3BossPhase3Bullet : MonoBehaviour {
	public GameObject Laser;
	
	private ScriptHub hub;
	private Bounds bounds;
	
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
	}
	
	// Update is called once per frame
	void Update () {
		if (!bounds.Contains(transform.position)) {
			Vector3 direction = Vector3.zero;
			// The 0.1 margin identifies which edge was crossed. The edges are tested left, then
			// right, then far, so a corner exit counts as a side.
			if (transform.position.x < bounds.min.x + 0.1f) {
				direction.Set(1, 0, 0);
			}
			else if (transform.position.x > bounds.max.x - 0.1f) {
				direction.Set(-1, 0, 0);
			}
			else if (transform.position.z > bounds.max.z - 0.1f) {
				direction.Set(0, 0, -1);
			}
			else {
				return;
			}
			
			CommonEnemyLaserBehavior laser = hub.Spawn(Laser).GetComponent<CommonEnemyLaserBehavior>();
			// Atan2 of the inward direction gives 0 for the left edge, π for the right edge and
			// −π/2 for the far edge.
			laser.Angle = Mathf.Atan2(direction.z, direction.x);
			laser.Speed = SaveData.Instance.Difficulty * 0.05f + 0.15f;
			laser.FramesBeforeCutoff = 40;
			
			hub.DeactivateSelf();
		}
	}
}
