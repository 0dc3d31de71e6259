/*
 * Flies an enemy toward the world origin, braking as it goes. On frame 100 it optionally fires a
 * fan along its approach line and then veers off sideways. The approach direction and angle are
 * captured on frame 0 and reused on frame 100. ShouldShoot is hidden from the inspector, so it
 * must be set from code before frame 100.
 */
using UnityEngine;


public class Level1Wave1Enemy : MonoBehaviour
{
    public GameObject Bullet;

    [HideInInspector]
    public bool ShouldShoot;

    private CustomPhysics physics;
    private ScriptHub hub;

    private Vector3 initialDirection;
    private float initialAngle;

    void Start ()
    {
        physics = GetComponent<CustomPhysics>();
        hub = GetComponent<ScriptHub>();
    }

    void Update ()
    {
        switch (hub.FrameNumber)
        {
        case 0:
            {
                initialDirection = (Vector3.zero - transform.position).normalized;
                initialAngle = Mathf.Atan2(initialDirection.z, initialDirection.x);
                physics.Velocity = initialDirection * 0.35f;
                // 0.0035 is a hundredth of 0.35, so braking at this rate once per frame cancels
                // the speed by frame 100.
                physics.Acceleration = initialDirection * -0.0035f;
                break;
            }
        case 100:
            {
                if (ShouldShoot)
                {
                    // The fan has 2·half+1 bullets: 3 bullets 0.3 rad apart at difficulty 0, or 7
                    // bullets 0.2 rad apart at difficulty 1, centred on the approach angle.
                    int halfBulletCount = SaveData.Instance.Difficulty * 2 + 1;
                    float bulletAngleBetween = SaveData.Instance.Difficulty * -0.1f + 0.3f;
                    for (var i = -halfBulletCount; i <= halfBulletCount; ++i)
                    {
                        var bullet = hub.Spawn(Bullet);
                        var bulletPhysics = bullet.GetComponent<CustomPhysics>();
                        float angle = initialAngle + i * bulletAngleBetween;
                        var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                        bulletPhysics.Velocity = velocity * 0.1f;
                    }
                }

                var acceleration = initialDirection;
                // A coin flip turns the approach direction 90° one way or the other in the x-z
                // plane, giving a weak sideways acceleration.
                if (hub.NextLocalRandom % 2 == 0)
                {
                    acceleration.Set(-acceleration.z, acceleration.y, acceleration.x);
                }
                else
                {
                    acceleration.Set(acceleration.z, acceleration.y, -acceleration.x);
                }
                physics.Acceleration = acceleration * 0.0005f;

                break;
            }
        }
    }
}
