/*
 * Fires the level-4 boss's attacks. Update picks a per-phase method by boss.PhaseNumber and passes
 * it the phase's own frame count, doing nothing while that count is negative. Phase 0 fires
 * sweeping half-rings and aimed spreads from Turret1. Phase 1 alternates single aimed shots from
 * Turret0 and Turret2. Phase 2 sweeps lasers from both side turrets while Turret1 fires jittered
 * spreads.
 */
using UnityEngine;

public class Level4Boss : MonoBehaviour {
	public GameObject Phase1FastBullet, Phase1SlowBullet;
	public GameObject Phase2Bullet;
	public GameObject Phase3Bullet, Phase3Laser;
	public GameObject Turret0, Turret1, Turret2;
	
	private ScriptHub hub;
	private CommonBossBehavior boss;
	private delegate void PhaseUpdate(int frameNumberInPhase);
	private float angleOfTurret0InPhase3;
	private float angleOfTurret2InPhase3;
	private PhaseUpdate[] phaseUpdaters;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		boss = GetComponent<CommonBossBehavior>();
		// The array order maps phase numbers 0, 1 and 2 to their methods, so PhaseNumber must stay
		// within that range.
		phaseUpdaters = new PhaseUpdate[3];
		phaseUpdaters[0] = UpdatePhase0;
		phaseUpdaters[1] = UpdatePhase1;
		phaseUpdaters[2] = UpdatePhase2;
	}
	
	// Update is called once per frame
	void Update () {
		//return if not begin
		if (boss.FrameNumberInPhase < 0) {
			return;
		}
		phaseUpdaters[boss.PhaseNumber](boss.FrameNumberInPhase);
	}
	
	private void UpdatePhase0(int frameNumberInPhase) {
		if (frameNumberInPhase < 20) {
			return;
		}
		int interval = SaveData.Instance.Difficulty * -20 + 40;
		//fast bullet
		if (frameNumberInPhase % interval == 0) {
			// sweep turns the whole fan by up to 0.3 radians either way as the phase runs.
			float sweep = Mathf.Sin(frameNumberInPhase * 0.005f) * 0.3f;
			int n = SaveData.Instance.Difficulty * 6 + 10;
			float speed = SaveData.Instance.Difficulty * 0.05f + 0.1f;
			for (int i = 0; i <= n; ++i) {
				// i runs from 0 to n inclusive, so n+1 bullets span half a turn from PI to 2PI. A
				// difficulty of 0 gives 11 bullets at speed 0.1 every 40 frames.
				float theta = Mathf.PI * (1f + (float)i / n) + sweep;
				GameObject bullet = hub.Spawn(Phase1FastBullet, Turret1.transform.position);
				bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * speed;
			}
		}
		interval = SaveData.Instance.Difficulty * -80 + 240;
		//slow bullet
		if (frameNumberInPhase % interval == 10) {
			Vector3 v = ScriptHub.PlayerShip.transform.position - Turret1.transform.position;
			float thetaMiddle = Mathf.Atan2(v.z, v.x);
			int n = SaveData.Instance.Difficulty * 2 + 3;
			for (int i = -n; i <= n; ++i) {
				float theta = thetaMiddle + i * 0.05f;
				GameObject bullet = hub.Spawn(Phase1SlowBullet, Turret1.transform.position);
				bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * 0.05f;
			}
		}
		
	}
	
	private void UpdatePhase1(int frameNumberInPhase) {
		Vector3 pos = Vector3.zero;
		int interval = SaveData.Instance.Difficulty * -30 + 80;
		// Over a cycle of 2*interval frames, remainder 0 fires from Turret0 and remainder interval
		// fires from Turret2. A difficulty of 0 gives shots at 0, 80, 160 and so on, alternating
		// between the two.
		int modded = frameNumberInPhase % (interval * 2);
		if (modded == 0) {
			pos = Turret0.transform.position;
		}
		else if (modded == interval) {
			pos = Turret2.transform.position;
		}
		else {
			return;
		}
		GameObject bullet = hub.Spawn(Phase2Bullet, pos);
		// The aim comes from the hub on the boss itself, not from the firing turret.
		float theta = hub.AngleOfVectorToPlayer();
		bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * 0.1f;
	}
	
	private void UpdatePhase2(int frameNumberInPhase) {
		//turret 0 and 2
		int interval = SaveData.Instance.Difficulty * -60 + 180;
		int modded = frameNumberInPhase % interval;
		// At each cycle start, the player direction from each side turret is stored, and the
		// lasers that follow use these stored angles.
		if (modded == 0) {
			Vector3 v = ScriptHub.PlayerShip.transform.position - Turret0.transform.position;
			Vector3 w = ScriptHub.PlayerShip.transform.position - Turret2.transform.position;
			angleOfTurret0InPhase3 = Mathf.Atan2(v.z, v.x);
			angleOfTurret2InPhase3 = Mathf.Atan2(w.z, w.x);
		}
		else if (frameNumberInPhase % 10 == 0 && (modded /10 < 8)) {
			// modded values of 10 to 70 give steps of -3 to 3, so each turret sweeps 7 lasers
			// across its stored aim. A difficulty of 0 spaces them 0.3 radians apart, covering
			// -0.9 to 0.9.
			int step = modded / 10 - 4;
			float angleStep = SaveData.Instance.Difficulty * -0.1f + 0.3f;
			float laserSpeed = SaveData.Instance.Difficulty * 0.05f + 0.15f;
			float theta = angleOfTurret0InPhase3 + step * angleStep;
			CommonEnemyLaserBehavior laser = hub.Spawn(Phase3Laser, Turret0.transform.position).GetComponent<CommonEnemyLaserBehavior>();
			laser.Angle = theta;
			laser.Speed = laserSpeed;
			laser.FramesBeforeCutoff = 90;
			theta = angleOfTurret2InPhase3 + step * angleStep;
			laser = hub.Spawn(Phase3Laser, Turret2.transform.position).GetComponent<CommonEnemyLaserBehavior>();
			laser.Angle = theta;
			laser.Speed = laserSpeed;
			laser.FramesBeforeCutoff = 90;
		}
		
		//turret 1
		interval = SaveData.Instance.Difficulty * -30 + 60;
		if (frameNumberInPhase % interval == 0) {
			Vector3 v = ScriptHub.PlayerShip.transform.position - Turret1.transform.position;
			float thetaMiddle = Mathf.Atan2(v.z, v.x);
			// Each volley's centre is shifted by NextLocalRandomFloat - 0.5.
			thetaMiddle += hub.NextLocalRandomFloat - 0.5f;
			int n = SaveData.Instance.Difficulty * 2 + 3;
			float angleStep = SaveData.Instance.Difficulty * -0.05f + 0.2f;
			for (int i = -n; i <= n; ++i) {
				float theta = thetaMiddle + i * angleStep;
				GameObject bullet = hub.Spawn(Phase3Bullet, Turret1.transform.position);
				bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * 0.1f;
			}
		}
	}
}
