/*
 * Drifts an enemy sideways toward x = 0 and fires five rings of bullets 80 frames apart. Each ring
 * is rotated by a random start angle, and its size and speed grow with difficulty.
 */
using UnityEngine;

public class Level1Wave5Enemy2 : MonoBehaviour
{
    public GameObject Bullet;

    private CustomPhysics physics;
    private ScriptHub hub;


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
                // An enemy exactly at x = 0 moves toward positive x.
                physics.Velocity.Set(transform.position.x > 0f ? -0.05f : 0.05f, 0f, 0f);
                break;

            case 100:
            case 180:
            case 260:
            case 340:
            case 420:
                {
                    float angle = hub.NextLocalRandomFloat * 2f * Mathf.PI;
                    // The full ring count: 8, 12 or 16 bullets evenly
                    // spaced around the circle.
                    int bulletCount = SaveData.Instance.Difficulty * 4 + 8;
                    // Speed is 0.10 at difficulty 0 and 0.15 at difficulty 1.
                    float bulletSpeed = SaveData.Instance.Difficulty * 0.05f + 0.10f;
                    for (var i = 0; i < bulletCount; ++i)
                    {
                        // Stepping the angle before the first spawn only rotates the whole ring by
                        // one step; the spacing stays even.
                        angle += 2 * Mathf.PI / bulletCount;
                        var bullet = hub.Spawn(Bullet);
                        var bulletPhysics = bullet.GetComponent<CustomPhysics>();
                        var velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
                        bulletPhysics.Velocity = velocity * bulletSpeed;
                    }
                    break;
                }
        }
    }
}
