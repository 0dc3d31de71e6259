/*
 * While inside the player boundary's bounds, which Start captures, this bullet drops a slow
 * sub-bullet moving toward -z whenever the frame count is a multiple of the interval: every 40
 * frames at difficulty 0, every 20 at difficulty 1.
 */
using UnityEngine;

public class Level5BossPhase3Bullet : MonoBehaviour
{
	public GameObject SubBullet;

	private ScriptHub	hub;
	private Bounds		bounds;

	void Start()
	{
		hub = GetComponent<ScriptHub>();
		bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
	}

	void Update()
	{
		if (bounds.Contains(transform.position))
		{
			int interval = SaveData.Instance.Difficulty * -20 + 40;
			if (hub.FrameNumber % interval == 0)
			{
				GameObject spawned = hub.Spawn(SubBullet);
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();
				physics.Velocity.Set(0, 0, -0.05f);
			}
		}
	}
}
