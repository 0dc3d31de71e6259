/*
 * Runs a three-phase boss: Update passes CommonBossBehavior's frame-in-phase count to the updater
 * for the current phase. Phase 0 sprays big bullets from Turret1 in a turning direction. Phase 1
 * cycles aimed big bullets among the three turrets. Phase 2 alternates crossing streams from the
 * outer turrets with laser volleys at the player. The big bullets are separate prefabs whose own
 * scripts do further shooting.
 */
using UnityEngine;

public class Level2Boss : MonoBehaviour
{
    public GameObject Bullet;
    public GameObject Phase1BigBullet;
    public GameObject Phase2BigBullet;
    public GameObject Phase3BigBullet;
    public GameObject Laser;

    public GameObject Turret0, Turret1, Turret2;

    private ScriptHub hub;
    private CommonBossBehavior boss;

    private delegate void PhaseUpdate(int frameNumberInPhase);
    /// <summary>
    /// One entry per phase, indexed by boss.PhaseNumber.
    /// </summary>
    private PhaseUpdate[] phaseUpdaters;

    /// <summary>
    /// Both angles are in radians. The first starts at 0 and keeps turning across phase 0; the
    /// second is re-aimed every phase-2 cycle.
    /// </summary>
    private float phase1BigBulletAngle;
    private float phase3BigBulletAngle;

    void Start()
    {
        hub = GetComponent<ScriptHub>();
        boss = GetComponent<CommonBossBehavior>();
        
        phaseUpdaters = new[] { new PhaseUpdate(UpdatePhase0),
                                new PhaseUpdate(UpdatePhase1),
                                new PhaseUpdate(UpdatePhase2)
        };
    }

    void Update ()
    {
        if (boss.FrameNumberInPhase < 0)
        {
            return;
        }

        phaseUpdaters[boss.PhaseNumber](boss.FrameNumberInPhase);
    }

    void UpdatePhase0(int frame)
    {
        // One shot every 20 frames; each shot turns the next shot's direction by -1 radian, so
        // successive shots do not line up.
        if (frame % 20 == 10)
        {
            var direction = new Vector3(Mathf.Cos(phase1BigBulletAngle), 0f, Mathf.Sin(phase1BigBulletAngle));
            var phase1BigBullet = hub.Spawn(Phase1BigBullet, Turret1.transform.position);
            phase1BigBullet.GetComponent<CustomPhysics>().Velocity = direction * 0.15f;
            phase1BigBulletAngle -= 1f;
        }
    }

    void UpdatePhase1(int frame)
    {
        // Shots fire at frames 10, 250 and 490 of a 720-frame cycle, one per turret, each aimed
        // from that turret at the player.
        int frameInCycle = frame % 720; 
        bool shouldShoot = false;
        var turretPosition = Vector3.zero;
        switch (frameInCycle)
        {
            case 10:
                shouldShoot = true;
                turretPosition = Turret0.transform.position;
                break;
            case 250:
                shouldShoot = true;
                turretPosition = Turret1.transform.position;
                break;
            case 490:
                shouldShoot = true;
                turretPosition = Turret2.transform.position;
                break;
        }

        if (shouldShoot)
        {
            var bullet = hub.Spawn(Phase2BigBullet, turretPosition);
            bullet.GetComponent<CustomPhysics>().Velocity = (ScriptHub.PlayerShip.transform.position - turretPosition).normalized * 0.08f;
        }
    }

    void UpdatePhase2(int frameNumberInPhase)
    {
        // Within a 120-frame cycle: aim at frame 0, shots every 5 frames up to frame 55, lasers at
        // frame 70, then quiet until the cycle restarts.
        int frameInCycle = frameNumberInPhase % 120;

        if (frameInCycle == 0)
        {
            phase3BigBulletAngle = hub.AngleOfVectorToPlayer();
        }

        if (frameInCycle < 60 && frameInCycle % 5 == 0)
        {
            // Multiples of 10 fire from Turret0 at the aim angle minus 45°, the rest from Turret2
            // at plus 45°, six shots each per cycle.
            if (frameInCycle % 10 == 0)
            {
                var bullet = hub.Spawn(Phase3BigBullet, Turret0.transform.position);
                float angle = phase3BigBulletAngle - Mathf.PI / 4f;
                var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.3f;
            }
            else
            {
                var bullet = hub.Spawn(Phase3BigBullet, Turret2.transform.position);
                float angle = phase3BigBulletAngle + Mathf.PI / 4f;
                var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                bullet.GetComponent<CustomPhysics>().Velocity = velocity * 0.3f;
            }
        }
        else if (frameInCycle == 70)
        {
            var positions = new[] { Turret0.transform.position, Turret1.transform.position, Turret2.transform.position };
            foreach (var position in positions)
            {
                // Each turret aims from its own position.
                var toPlayer = ScriptHub.PlayerShip.transform.position - position;
                var angleToPlayer = Mathf.Atan2(toPlayer.z, toPlayer.x);
                for (int i = 0; i <= 0; ++i)
                {
                    var angle = angleToPlayer + i * Mathf.PI / 6f;
                    var laser = hub.Spawn(Laser, position);
                    var laserBehavior = laser.GetComponent<CommonEnemyLaserBehavior>();
                    laserBehavior.Angle = angle;
                    // Laser speed is 0.12 at difficulty 0 and 0.16 at difficulty 1.
                    laserBehavior.Speed = SaveData.Instance.Difficulty * 0.04f + 0.12f;
                    laserBehavior.FramesBeforeCutoff = 40;
                }
            }
        }
    }
}
