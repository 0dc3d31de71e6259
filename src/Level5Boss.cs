/*
 * Runs the boss's attacks from its own frame counter. Start fills a four-entry table with the
 * per-phase methods, and Update calls the entry for CommonBossBehavior's PhaseNumber, passing the
 * frame count within that phase. Aim angles are captured on one frame into fields and reused by
 * the volleys that follow. Bullet speeds, counts and spreads scale with
 * SaveData.Instance.Difficulty.
 */
using UnityEngine;

public class Level5Boss : MonoBehaviour
{
	public GameObject Phase1FastBullet;
	public GameObject Phase1SlowBullet;
	public GameObject Phase2BigBullet;
	public GameObject Phase3Bullet;
	public GameObject Phase4Laser;
	public GameObject Phase4Bullet;
	public GameObject Turret0;
	public GameObject Turret1;
	public GameObject Turret2;

	private delegate void PhaseUpdate(int frameNumberInPhase);

	private ScriptHub			hub;
	private CommonBossBehavior	boss;
	private float				angleOfTurret0InPhase3;
	private float				angleOfTurret2InPhase3;

	private PhaseUpdate[] phaseUpdaters;

	void Start()
	{
		hub = GetComponent<ScriptHub>();
		boss = GetComponent<CommonBossBehavior>();
		phaseUpdaters = new PhaseUpdate[4];
		phaseUpdaters[0] = UpdatePhase0;
		phaseUpdaters[1] = UpdatePhase1;
		phaseUpdaters[2] = UpdatePhase2;
		phaseUpdaters[3] = UpdatePhase3;
		// The big-bullet sweep of UpdatePhase1 starts pointing along +z.
		phase1BigBulletAngle = Mathf.PI * 0.5f;
	}

	void Update()
	{
		// A negative in-phase frame count skips all firing. PhaseNumber must lie from 0 to 3 to
		// index the table.
		if (boss.FrameNumberInPhase < 0)
		{
			return;
		}
		phaseUpdaters[boss.PhaseNumber](boss.FrameNumberInPhase);
	}

	private float phase0AngleOfTurret0;
	private float phase0AngleOfTurret2;

	private void UpdatePhase0(int frameNumberInPhase)
	{
		if (frameNumberInPhase < 10)
		{
			return;
		}

		// After a 10-frame delay, a 240-frame cycle repeats: frames 0-79 fire Turret1 fans, 80-159
		// fire Turret0 volleys and 160-239 fire Turret2 volleys.
		int frameInCycle = (frameNumberInPhase - 10) % 240;
		// Each turret's aim is captured once at the start of its window and reused for all its
		// volleys, so those fans do not track the player. The switch runs before the firing code,
		// so the volleys at frames 80 and 160 already use the new aim.
		switch (frameInCycle)
		{
		case 80:
			Vector3 direction = (ScriptHub.PlayerShip.transform.position - Turret0.transform.position).normalized;
			phase0AngleOfTurret0 = Mathf.Atan2(direction.z, direction.x);
			break;
		case 160:
			direction = (ScriptHub.PlayerShip.transform.position - Turret2.transform.position).normalized;
			phase0AngleOfTurret2 = Mathf.Atan2(direction.z, direction.x);
			break;
		default:
			break;
		}

		if (frameInCycle < 80 && frameInCycle % 5 == 0)
		{
			float angle = hub.AngleOfVectorToPlayer();
			angle += (hub.NextLocalRandomFloat - 0.5f) * 0.4f;

			// A fan of 2k+1 bullets spaced π/n: at difficulty 0 that is 9 bullets π/5 apart,
			// reaching ±4π/5 around an aim jittered by up to ±0.2 rad.
			int k = SaveData.Instance.Difficulty * 3 + 4;
			int n = SaveData.Instance.Difficulty * 4 + 5;
			for (int i = -k; i <= k; i++)
			{
				GameObject spawned = hub.Spawn(Phase1SlowBullet, Turret1.transform.position);
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();

				float bulletAngle = angle + Mathf.PI * i / n;
				Vector3 velocity = new Vector3(Mathf.Cos(bulletAngle), 0.0f, Mathf.Sin(bulletAngle));
				physics.Velocity = velocity * 0.1f;
			}
		}
		else if (frameInCycle >= 80 && frameInCycle < 160 && frameInCycle % 10 == 0)
		{
			// At difficulty 0 the divisor is 8. frameInCycle 80 gives spreadStep 0 and spacing
			// π/8, and 150 gives 8 and π/16, so successive volleys narrow.
			int spreadStep = (frameInCycle - 80) / (SaveData.Instance.Difficulty * -3 + 8);
			float speed = SaveData.Instance.Difficulty * 0.05f + 0.15f;

			for (int i = -5; i <= 5; i++)
			{
				GameObject spawned = hub.Spawn(Phase1FastBullet, Turret0.transform.position);
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();

				float angle = phase0AngleOfTurret0 + Mathf.PI * i / (8 + spreadStep);
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				physics.Velocity = velocity * speed;
			}
		}
		else if (frameInCycle >= 160 && frameInCycle % 10 == 0)
		{
			// Counting from 80 here makes spreadStep larger than in the Turret0 window, so Turret2
			// volleys are spread more tightly.
			int spreadStep = (frameInCycle - 80) / (SaveData.Instance.Difficulty * -3 + 8);
			float speed = SaveData.Instance.Difficulty * 0.05f + 0.15f;

			for (int i = -5; i <= 5; i++)
			{
				GameObject spawned = hub.Spawn(Phase1FastBullet, Turret2.transform.position);
				CustomPhysics physics = spawned.GetComponent<CustomPhysics>();

				float angle = phase0AngleOfTurret2 + Mathf.PI * i / (8 + spreadStep);
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
				physics.Velocity = velocity * speed;
			}
		}
	}

	private float phase1BigBulletAngle;

	private void UpdatePhase1(int frameNumberInPhase)
	{
		// Fires one big bullet every 20 frames, each turned one radian from the last. The angle
		// persists across calls and is set only in Start.
		if (frameNumberInPhase % 20 == 0)
		{
			Vector3 velocity = new Vector3(Mathf.Cos(phase1BigBulletAngle), 0.0f, Mathf.Sin(phase1BigBulletAngle));
			GameObject spawned = hub.Spawn(Phase2BigBullet, Turret1.transform.position);
			spawned.GetComponent<CustomPhysics>().Velocity = velocity * 0.15f;
			phase1BigBulletAngle -= 1.0f;
		}
	}

	private void UpdatePhase2(int frameNumberInPhase)
	{
		if (frameNumberInPhase % 120 != 0)
		{
			return;
		}

		int volleyIndex = frameNumberInPhase / 120;
		// Every 120 frames the attack alternates between a 16-way ring and three-way spreads; the
		// ring alternates between Turret0 and Turret2 (volleys 0, 4, ... Turret0; volleys 2, 6,
		// ... Turret2).
		if (volleyIndex % 2 == 0)
		{
			Vector3 position = volleyIndex % 4 == 0 ? Turret0.transform.position : Turret2.transform.position;
			for (int i = 0; i < 16; i++)
			{
				GameObject spawned = hub.Spawn(Phase3Bullet, position);
				// The 16 bullets are 2π/16 apart, offset from the angle hub reports toward the
				// player.
				float angle = hub.AngleOfVectorToPlayer() + Mathf.PI * 2.0f * i / 16.0f;
				spawned.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * 0.15f;
			}
		}
		else
		{
			Vector3[] positions = { Turret0.transform.position, Turret1.transform.position, Turret2.transform.position };
			
			// Fires nine bullets: each turret shoots at the shared angle and 0.5 rad to either
			// side.
			float initialAngle = hub.AngleOfVectorToPlayer();
			foreach (Vector3 position in positions)
			{
				for (int diff = -1; diff <= 1; diff++)
				{
					float angle = initialAngle + 0.5f * diff;
					GameObject spawned = hub.Spawn(Phase3Bullet, position);
					spawned.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * 0.15f;
				}
			}
		}
	}

	private void UpdatePhase3(int frameNumberInPhase)
	{
		// At difficulty 0 the interval is 180. Frame 0 of each interval re-aims Turret0 and
		// Turret2, and frames 10 to 70 fire the laser pairs.
		int interval = SaveData.Instance.Difficulty * -60 + 180;
		if (frameNumberInPhase % interval == 0)
		{
			Vector3 direction = ScriptHub.PlayerShip.transform.position - Turret0.transform.position;
			Vector3 direction2 = ScriptHub.PlayerShip.transform.position - Turret2.transform.position;
			angleOfTurret0InPhase3 = Mathf.Atan2(direction.z, direction.x);
			angleOfTurret2InPhase3 = Mathf.Atan2(direction2.z, direction2.x);
		}
		else if (frameNumberInPhase % 10 == 0 && frameNumberInPhase % interval / 10 < 8)
		{
			// The slot (frame % interval)/10 runs 1 to 7 here, so index runs -3 to 3: seven lasers
			// sweeping across the aimed angle.
			int index = frameNumberInPhase % interval / 10 - 4;
			// At difficulty 0 the lasers step 0.28 rad, so the seven span ±0.84 rad around each
			// turret's aim.
			float angleIncrement = SaveData.Instance.Difficulty * -0.1f + 0.28f;
			float speed = SaveData.Instance.Difficulty * 0.05f + 0.15f;

			float angle = angleOfTurret0InPhase3 + index * angleIncrement;
			CommonEnemyLaserBehavior laser = hub.Spawn(Phase4Laser, Turret0.transform.position).GetComponent<CommonEnemyLaserBehavior>();
			laser.Angle = angle;
			laser.Speed = speed;
			laser.FramesBeforeCutoff = 90;

			angle = angleOfTurret2InPhase3 + index * angleIncrement;
			laser = hub.Spawn(Phase4Laser, Turret2.transform.position).GetComponent<CommonEnemyLaserBehavior>();
			laser.Angle = angle;
			laser.Speed = speed;
			laser.FramesBeforeCutoff = 90;
		}

		// A second, independent pattern with a 60-frame interval at difficulty 0: Turret1 fires 9
		// bullets 0.17 rad apart around an aim jittered by up to ±0.5 rad for a random float in
		// [0, 1).
		interval = SaveData.Instance.Difficulty * -30 + 60;
		if (frameNumberInPhase % interval == 0)
		{
			Vector3 direction = ScriptHub.PlayerShip.transform.position - Turret1.transform.position;
			float angle = Mathf.Atan2(direction.z, direction.x);
			angle += hub.NextLocalRandomFloat - 0.5f;

			int bound = SaveData.Instance.Difficulty * 2 + 4;
			float diff = SaveData.Instance.Difficulty * -0.05f + 0.17f;
			for (int i = -bound; i <= bound; i++)
			{
				float bulletAngle = angle + i * diff;
				GameObject spawned = hub.Spawn(Phase4Bullet, Turret1.transform.position);
				spawned.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(bulletAngle), 0.0f, Mathf.Sin(bulletAngle)) * 0.1f;
			}
		}
	}
}
