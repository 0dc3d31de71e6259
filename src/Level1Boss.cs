/*
 * Drives a two-phase boss attack pattern. Each frame, Update passes CommonBossBehavior's
 * frame-in-phase counter to the updater for the current phase number. Phase 0 repeats a 320-frame
 * cycle in which four turrets take turns: each first fixes an aim angle and then fires fans or
 * bursts along it, so the aim fields carry state between frames. Phase 1 repeats a 240-frame cycle
 * of random-direction shots from the turrets in rotation, followed by two pairs of lasers. Bullet
 * speeds, laser reach and shot rate all scale with SaveData's difficulty.
 */
using UnityEngine;

public class Level1Boss : MonoBehaviour
{
    public GameObject Bullet;
    public GameObject PointyBullet;
    public GameObject Laser;

    public GameObject Turret0, Turret1, Turret2, Turret3;

    private ScriptHub hub;
    private CommonBossBehavior boss;

    private delegate void PhaseUpdate(int frameNumberInPhase);
    /// <summary>
    /// Indexed by boss.PhaseNumber, so entry order must match phase numbering; with two entries,
    /// only phases 0 and 1 have an updater.
    /// </summary>
    private PhaseUpdate[] phaseUpdaters;

    /// <summary>
    /// Aim angles in radians in the x-z plane. Each is set at the start of its turret's turn in
    /// phase 0 and held for all its shots in that turn.
    /// </summary>
    private float phase0AngleOfTurret0, phase0AngleOfTurret1, phase0AngleOfTurret2, phase0AngleOfTurret3;

    void Start()
    {
        hub = GetComponent<ScriptHub>();
        boss = GetComponent<CommonBossBehavior>();
        
        phaseUpdaters = new[] { new PhaseUpdate(UpdatePhase0), new PhaseUpdate(UpdatePhase1) };
    }

    void Update ()
    {
        // Nothing fires while the phase counter is negative.
        if (boss.FrameNumberInPhase < 0)
        {
            return;
        }

        phaseUpdaters[boss.PhaseNumber](boss.FrameNumberInPhase);
    }

    void UpdatePhase0(int frame)
    {
        // Aim is chosen before firing in the same frame, so the shots on frames 0, 80, 160 and 240
        // already use the fresh angle. Swapping the two switches would fire those first shots
        // along the previous cycle's angle.
        switch (frame % 320)
        {
            case 0:
            {
                // Turrets 1 and 2 aim along the hub's angle to the player, then shift it by
                // NextLocalRandomFloat minus 0.5 radians so the fans are not exactly on target.
                phase0AngleOfTurret1 = hub.AngleOfVectorToPlayer();
                phase0AngleOfTurret1 += hub.NextLocalRandomFloat - 0.5f;
                break;
            }
            case 80:
            {
                phase0AngleOfTurret2 = hub.AngleOfVectorToPlayer();
                phase0AngleOfTurret2 += hub.NextLocalRandomFloat - 0.5f;
                break;
            }
            case 160:
            {
                // Turrets 0 and 3 aim from the turret's own position, using Atan2(z, x) to match
                // the cos/sin convention used when building velocities.
                var v = (ScriptHub.PlayerShip.transform.position - Turret0.transform.position).normalized;
                phase0AngleOfTurret0 = Mathf.Atan2(v.z, v.x);
                break;
            }
            case 240:
            {
                var v = (ScriptHub.PlayerShip.transform.position - Turret3.transform.position).normalized;
                phase0AngleOfTurret3 = Mathf.Atan2(v.z, v.x);
                break;
            }
        }

        switch (frame % 320)
        {
            // Turret1 fires three fans 20 frames apart, at frames 0, 20 and 40; Turret2 does the
            // same at 80, 100 and 120.
            case 0:
            case 20:
            case 40:
            {
                // Speed is 0.06 at difficulty 0 and 0.10 at difficulty 1.
                float speed = SaveData.Instance.Difficulty * 0.04f + 0.06f;
                // Seven bullets, i from -3 to 3, spaced π/9 (20°) apart, so the fan spans 60° each
                // side of the aim.
                for (int i = -3; i <= 3; ++i)
                {
                    var bullet = hub.Spawn(Bullet, Turret1.transform.position);
                    var physics = bullet.GetComponent<CustomPhysics>();
                    float angle = phase0AngleOfTurret1 + Mathf.PI * i / 9;
                    var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                    physics.Velocity = velocity * speed;
                }
                break;
            }
            case 80:
            case 100:
            case 120:
            {
                float speed = SaveData.Instance.Difficulty * 0.04f + 0.06f;
                for (int i = -3; i <= 3; ++i)
                {
                    var bullet = hub.Spawn(Bullet, Turret2.transform.position);
                    var physics = bullet.GetComponent<CustomPhysics>();
                    float angle = phase0AngleOfTurret2 + Mathf.PI * i / 9;
                    var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                    physics.Velocity = velocity * speed;
                }
                break;
            }
            // Five pointy bullets 10 frames apart along one fixed angle form a line toward where
            // the player was at frame 160; Turret3 repeats this at frames 240 to 280.
            case 160:
            case 170:
            case 180:
            case 190:
            case 200:
            {
                // Speed is 0.10 at difficulty 0 and 0.15 at difficulty 1.
                float speed = SaveData.Instance.Difficulty * 0.05f + 0.10f;
                var bullet = hub.Spawn(PointyBullet, Turret0.transform.position);
                var physics = bullet.GetComponent<CustomPhysics>();
                var velocity = new Vector3(Mathf.Cos(phase0AngleOfTurret0), 0f, Mathf.Sin(phase0AngleOfTurret0));
                physics.Velocity = velocity * speed;
                break;
            }
            case 240:
            case 250:
            case 260:
            case 270:
            case 280:
            {
                float speed = SaveData.Instance.Difficulty * 0.05f + 0.10f;
                var bullet = hub.Spawn(PointyBullet, Turret3.transform.position);
                var physics = bullet.GetComponent<CustomPhysics>();
                var velocity = new Vector3(Mathf.Cos(phase0AngleOfTurret3), 0f, Mathf.Sin(phase0AngleOfTurret3));
                physics.Velocity = velocity * speed;
                break;
            }
        }
    }

    void UpdatePhase1(int frame)
    {
        switch (frame % 240)
        {
            // Lasers fire from Turret0 and Turret3 at frame 120, then from Turret1 and Turret2 at
            // frame 180, all at angle -π/2, that is toward negative z.
            case 120:
            {
                float laserSpeed = SaveData.Instance.Difficulty * 0.10f + 0.2f;
                // Cutoff is 40 frames at difficulty 0 and 60 at difficulty 1; laser speed is 0.2
                // and 0.3.
                int maxFramesBeforeCutoff = SaveData.Instance.Difficulty * 20 + 40;
                var turretPositions1 = new[] { Turret0.transform.position, Turret3.transform.position };
                foreach (var turretPosition in turretPositions1)
                {
                    var laser = hub.Spawn(Laser, turretPosition);
                    var behavior = laser.GetComponent<CommonEnemyLaserBehavior>();
                    behavior.Angle = -Mathf.PI / 2;
                    behavior.Speed = laserSpeed;
                    behavior.FramesBeforeCutoff = maxFramesBeforeCutoff;
                }
                break;
            }
            case 180:
            {
                float laserSpeed = SaveData.Instance.Difficulty * 0.10f + 0.2f;
                int maxFramesBeforeCutoff = SaveData.Instance.Difficulty * 20 + 40;
                var turretPositions2 = new[] { Turret1.transform.position, Turret2.transform.position };
                foreach (var turretPosition in turretPositions2)
                {
                    var laser = hub.Spawn(Laser, turretPosition);
                    var behavior = laser.GetComponent<CommonEnemyLaserBehavior>();
                    behavior.Angle = -Mathf.PI / 2;
                    behavior.Speed = laserSpeed;
                    behavior.FramesBeforeCutoff = maxFramesBeforeCutoff;
                }
                break;
            }
            // Frames 120 and 180 go to the laser cases, and the range test below limits these
            // shots to frames 1 to 119.
            default:
            {
                int frameInCycle = frame % 240;
                // The interval is 3 frames at difficulty 0 and 2 at difficulty 1.
                int pointyBulletInterval = SaveData.Instance.Difficulty * -1 + 3;
                float pointyBulletSpeed = SaveData.Instance.Difficulty * 0.05f + 0.05f;
                if (frameInCycle > 0 && frameInCycle < 120 && frameInCycle % pointyBulletInterval == 0)
                {
                    var sourcePosition = new Vector3();
                    // Picks the turret by how many intervals into a four-interval round the frame
                    // is. With interval 2, frames 2, 4, 6 and 8 give 1, 2, 3 and 0, so Turrets 1,
                    // 2, 3 and 0 shoot in turn.
                    switch (frameInCycle % (pointyBulletInterval * 4) / pointyBulletInterval)
                    {
                        case 0: sourcePosition = Turret0.transform.position; break;
                        case 1: sourcePosition = Turret1.transform.position; break;
                        case 2: sourcePosition = Turret2.transform.position; break;
                        case 3: sourcePosition = Turret3.transform.position; break;
                    }
                    
                    // Each shot leaves in a random direction anywhere on the full circle.
                    float angle = hub.NextLocalRandomFloat * Mathf.PI * 2;
                    var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                    var bullet = hub.Spawn(PointyBullet, sourcePosition);
                    bullet.GetComponent<CustomPhysics>().Velocity = velocity * pointyBulletSpeed;
                }
                break;
            }
        }
    }
}
