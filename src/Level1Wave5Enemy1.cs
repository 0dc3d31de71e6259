/*
 * Moves an enemy slowly toward negative z and fires one bullet at the player on frame 100 and
 * again on frame 220; the second shot is skipped on Casual difficulty.
 */
using UnityEngine;

public class Level1Wave5Enemy1 : MonoBehaviour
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
            {
                physics.Velocity.Set(0f, 0f, -0.1f);
                break;
            }
            case 100:
            case 220:
            {
                // This break leaves the whole switch, so the second shot is skipped.
                if (hub.FrameNumber == 220 && SaveData.Instance.Difficulty == SaveData.DifficultyLevel.Casual)
                {
                    break;
                }
                var bullet = hub.Spawn(Bullet);
                var bulletPhysics = bullet.GetComponent<CustomPhysics>();
                var velocity = hub.UnitVectorToPlayer();
                bulletPhysics.Velocity = velocity * 0.1f;
                break;
            }
        }
    }
}
