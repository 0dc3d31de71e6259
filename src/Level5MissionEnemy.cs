/*
 * Mission enemy scripted by its own frame count: it closes in on the centre, fires a spiral, then
 * leaves.
 */
using UnityEngine;

public class Level5MissionEnemy : MonoBehaviour
{
	public GameObject Bullet;

	private ScriptHub	hub;
	private CustomPhysics physics;
	private int			bulletCount;
	private float		angle;

	void Start()
	{
		hub = GetComponent<ScriptHub>();
		physics = GetComponent<CustomPhysics>();
		bulletCount = 0;
		angle = 0f;
	}

	void Update()
	{
		// moves towards the centre until frame 300, then snaps to it
		// shoots spiral bullets until frame 2100, then accelerates away in +z

		if (hub.FrameNumber < 300)
		{
			// Shrinking the position by 2% each frame leaves 0.98^300 ≈ 0.0023 of the start, about
			// 0.05 from z = 20, before the snap.
			transform.position *= 0.98f;
		}
		else if (hub.FrameNumber == 300)
		{
			transform.position = Vector3.zero;
		}
		else if (hub.FrameNumber < 2100)
		{
			int shootFrequency = SaveData.Instance.Difficulty * -3 + 8;
			float angleIncrement = SaveData.Instance.Difficulty * -0.01f + 0.02f;

			if (hub.FrameNumber % shootFrequency == 0)
			{
				++bulletCount;
				GameObject spawned = hub.Spawn(Bullet);
				// Each shot adds bulletCount × angleIncrement, so the turn grows with every shot:
				// at difficulty 0, three shots reach 0.02, 0.06 and 0.12 rad.
				angle += bulletCount * angleIncrement;
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
				spawned.GetComponent<CustomPhysics>().Velocity = velocity * 0.05f;
			}
		}
		else if (hub.FrameNumber == 2100)
		{
			physics.Acceleration.Set(0, 0, 0.01f);
		}
	}
}
