/*
 * Makes a big bullet shed pairs of bullets sideways during its first 60 frames, at speed 0.07
 * perpendicular to its initial heading, one to each side.
 */
using UnityEngine;

public class Level2BossPhase3BigBullet : MonoBehaviour
{
    public GameObject Bullet;
    private ScriptHub hub;

    private Vector3 velocity;
    
    void Start ()
    {
        hub = GetComponent<ScriptHub>();
        var physics = GetComponent<CustomPhysics>();
        velocity = physics.Velocity.normalized * 0.07f;
    }

    void Update ()
    {
        // Interval 20 at difficulty 0 gives pairs at frames 0, 20 and 40; interval 10 at
        // difficulty 1 gives six pairs.
        int bulletInterval = SaveData.Instance.Difficulty * -10 + 20;
        if (hub.FrameNumber % bulletInterval == 0 && hub.FrameNumber < 60)
        {
            var bullet = hub.Spawn(Bullet);
            var physics = bullet.GetComponent<CustomPhysics>();
            // (z, 0, -x) and (-z, 0, x) are the heading turned 90° each way in the x-z plane.
            physics.Velocity.Set(velocity.z, 0f, -velocity.x);
            bullet = hub.Spawn(Bullet);
            physics = bullet.GetComponent<CustomPhysics>();
            physics.Velocity.Set(-velocity.z, 0f, velocity.x);
        }
    }
}
