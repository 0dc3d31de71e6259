/*
 * Turns a big bullet into a repeating ring emitter: at fixed frame intervals until an end frame,
 * it releases rings of bullets, each ring turned half a circle from the last. The first ring's
 * orientation comes from the velocity the spawner set, which Start reads.
 */
using UnityEngine;

public class Level2BossPhase2BigBullet : MonoBehaviour
{
    public GameObject Bullet;

    private ScriptHub hub;

    float startAngle;
    


    void Start ()
    {
        hub = GetComponent<ScriptHub>();
        var physics = GetComponent<CustomPhysics>();
        var initialVelocity = physics.Velocity;
        startAngle = Mathf.Atan2(initialVelocity.z, initialVelocity.x);
    }

    void Update ()
    {
        // At difficulty 0, rings of 8 fire every 30 frames at frames 0 to 150; at difficulty 1,
        // rings of 11 fire every 20 frames at frames 0 to 200.
        int bulletInterval = SaveData.Instance.Difficulty * -10 + 30;
        int bulletEndFrame = SaveData.Instance.Difficulty * 40 + 180;
        if (hub.FrameNumber % bulletInterval == 0 && hub.FrameNumber < bulletEndFrame)
        {
            int bulletCount = SaveData.Instance.Difficulty * 3 + 8;
            float angleBetween = 2f * Mathf.PI / bulletCount;
            startAngle += Mathf.PI;
            for (int i = 0; i < bulletCount; ++i)
            {
                float angle = startAngle + angleBetween * i;
                var direction = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                var bullet = hub.Spawn(Bullet);
                var physics = bullet.GetComponent<CustomPhysics>();
                physics.Velocity = direction * 0.12f;
            }
        }
    }
}
