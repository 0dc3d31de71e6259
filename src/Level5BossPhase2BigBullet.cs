/*
 * A big bullet that bursts once it leaves the player boundary's bounds, which Start captures. It
 * spawns 2·(k/2)+1 bullets π/k apart around the angle to the player, then deactivates itself. At
 * difficulty 0, k is 4, giving five bullets π/4 apart.
 */
using UnityEngine;

public class Level5BossPhase2BigBullet : MonoBehaviour
{
	public GameObject Bullet;

	private ScriptHub hub;
	private Bounds bounds;

	void Start()
	{
		hub = GetComponent<ScriptHub>();
		bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
	}

	void Update()
	{
		if (!bounds.Contains(transform.position))
		{
			int k = SaveData.Instance.Difficulty * 3 + 4;
			float initialAngle = hub.AngleOfVectorToPlayer();
			float diff = Mathf.PI / k;
			for (int i = -(k / 2); i <= k / 2; i++)
			{
				GameObject spawned = hub.Spawn(Bullet);
				float angle = initialAngle + diff * i;
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				spawned.GetComponent<CustomPhysics>().Velocity = velocity * 0.05f;
			}
			hub.DeactivateSelf();
		}
	}
}
