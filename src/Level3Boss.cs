/*
 * Runs the level 3 boss's attacks. Each frame it reads the phase number and the frame within the
 * phase from CommonBossBehavior, and calls one of three phase methods through a delegate table; it
 * does nothing while the frame within the phase is negative. All shots originate at the four
 * turret objects' current positions: aimed rings alternating with four-turret shots, then randomly
 * rotated rings at a difficulty-based rate, then rings aimed from two turrets.
 */
using UnityEngine;

public class Level3Boss : MonoBehaviour {
	public GameObject Phase1Bullet;
	public GameObject Phase2FastBullet;
	public GameObject Phase2SlowBullet;
	public GameObject Phase3Bullet;
	
	public GameObject Turret0;
	public GameObject Turret1;
	public GameObject Turret2;
	public GameObject Turret3;
	
	private ScriptHub hub;
	private CommonBossBehavior boss;
	private delegate void PhaseUpdate(int frameNumberInPhase);
	
	private PhaseUpdate[] phaseUpdaters;
	
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		boss = GetComponent<CommonBossBehavior>();
		// The table is indexed by PhaseNumber, so only phases 0 to 2 have entries.
		phaseUpdaters = new PhaseUpdate[3];
		phaseUpdaters[0] = UpdatePhase0;
		phaseUpdaters[1] = UpdatePhase1;
		phaseUpdaters[2] = UpdatePhase2;
	}
	
	// Update is called once per frame
	void Update () {
		if (boss.FrameNumberInPhase < 0) return;
		phaseUpdaters[boss.PhaseNumber](boss.FrameNumberInPhase);
	}
	
	private void UpdatePhase0(int frameNumberInPhase) {
		// Volleys come at frame 10 and every 120 frames after that: 10, 130, 250, …
		if (frameNumberInPhase < 10 || (frameNumberInPhase - 10) % 120 != 0) return;
		
		int volleyIndex = (frameNumberInPhase - 10) / 120;
		
		// Volleys cycle: a ring from Turret0, four aimed shots, a ring from Turret3, four aimed
		// shots, then repeat.
		if (volleyIndex%2 == 0) {
			Vector3 turretPosition;
			if (volleyIndex%4 == 0) turretPosition = Turret0.transform.position;
			else turretPosition = Turret3.transform.position;
			
			
			for (int j = 0; j < 10; j++) {
				GameObject bullet = hub.Spawn(Phase1Bullet, turretPosition);
				// Ten bullets 36 degrees apart, the first along the hub's angle to the player.
				float angle = hub.AngleOfVectorToPlayer() + Mathf.PI * 2 * j / 10;
				Vector3 velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
				bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.15f;
			}
			
		}
		else {
			Vector3[] bulletOrigins = {Turret0.transform.position,Turret1.transform.position,Turret2.transform.position,Turret3.transform.position};
			
			foreach (Vector3 bulletOrigin in bulletOrigins) {
				GameObject bullet = hub.Spawn(Phase1Bullet, bulletOrigin);
				// All four share the same unit vector from the hub, so the shots travel in
				// parallel.
				bullet.GetComponent<CustomPhysics>().Velocity = hub.UnitVectorToPlayer() * 0.15f;
			}
		}
	}
	
	private void UpdatePhase1(int frameNumberInPhase) {
		if (frameNumberInPhase < 60) return;
		
		// The interval is 15 frames at difficulty 0, 10 at difficulty 1 and 5 at difficulty 2.
		int timeInBetween = SaveData.Instance.Difficulty * -5 + 15;
		if (frameNumberInPhase % timeInBetween != 0) return;
		
		// The index divides by 10 whatever the interval is. At difficulty 0, frames 60, 75, 90,
		// 105 and 120 give indices 0, 1, 3, 4 and 6, which select cases 0, 1, 3, 0 and 2.
		int waveIndex = (frameNumberInPhase - 60) / 10;
		GameObject bulletPrefab = null;
		Vector3 origin = Vector3.zero;
		int numberOfBullets = 0;
		float speed = 0;
		
		switch (waveIndex%4) {
		case 0:
			bulletPrefab = Phase2FastBullet;
			origin = Turret1.transform.position;
			numberOfBullets = SaveData.Instance.Difficulty * 10 + 10;
			speed = SaveData.Instance.Difficulty * 0.08f + 0.12f;
			break;
		case 1:
			bulletPrefab = Phase2FastBullet;
			origin = Turret2.transform.position;
			numberOfBullets = SaveData.Instance.Difficulty * 10 + 10;
			speed = SaveData.Instance.Difficulty * 0.08f + 0.12f;
			break;
		case 2:
			bulletPrefab = Phase2SlowBullet;
			origin = Turret0.transform.position;
			numberOfBullets = SaveData.Instance.Difficulty * 15 + 15;
			speed = SaveData.Instance.Difficulty * 0.03f + 0.07f;
			break;
		case 3:
			bulletPrefab = Phase2SlowBullet;
			origin = Turret3.transform.position;
			numberOfBullets = SaveData.Instance.Difficulty * 15 + 15;
			speed = SaveData.Instance.Difficulty * 0.03f + 0.07f;
			break;
		}
		
		// A random start rotates each ring. Each bullet first steps 2π/n, so the ring ends at
		// start + 2π.
		float angle = hub.NextLocalRandomFloat * Mathf.PI * 2;
		
		for (int i = 0; i < numberOfBullets; i++) {
			angle += Mathf.PI * 2.0f / numberOfBullets;
			Vector3 velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
			GameObject bullet = hub.Spawn(bulletPrefab, origin);
			
			bullet.GetComponent<CustomPhysics>().Velocity = velocity * speed;
		}
	}
	
	private void UpdatePhase2(int frameNumberInPhase) {
		// Rings come at frames 60, 180, 300 and so on, alternating between Turret1 and Turret2.
		if (frameNumberInPhase < 60 || (frameNumberInPhase - 60) % 120 != 0) return;
		
		int ringIndex = (frameNumberInPhase - 60) / 120;
		
		Vector3 origin = (ringIndex%2 == 0) ? Turret1.transform.position : Turret2.transform.position;
		
		int numberOfBullets = SaveData.Instance.Difficulty * 3 + 7;
		
		
		// The aim is measured from the turret itself. Because the step comes before each shot, the
		// last bullet lands exactly on the aimed angle.
		Vector3 directionToPlayer = ScriptHub.PlayerShip.transform.position - origin;
		directionToPlayer.Normalize();
		float angle = Mathf.Atan2(directionToPlayer.z, directionToPlayer.x);
		
		for (int j = 0; j < numberOfBullets; j++) {
			angle += Mathf.PI * 2.0f / numberOfBullets;
			Vector3 velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
			GameObject bullet = hub.Spawn(Phase3Bullet, origin);
			
			bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.2f;
		}
	}
}
