/*
 * Moves an enemy in three steps by frame. On frame 0 it is launched toward negative z at 0.5 with
 * a 0.01 braking acceleration. On frame 50 the acceleration is cleared. It then accelerates toward
 * positive z from frame 120 at difficulty 0, or frame 90 at difficulty 1.
 */
using UnityEngine;

public class Level1MissionEnemy : MonoBehaviour
{
    private CustomPhysics physics;
    private ScriptHub hub;

    void Start ()
    {
        physics = GetComponent<CustomPhysics>();
        hub = GetComponent<ScriptHub>();
    }

    void Update ()
    {
        if (hub.FrameNumber == 0)
        {
            physics.Velocity.Set(0f, 0f, -0.5f);
            physics.Acceleration.Set(0f, 0f, 0.01f);
        }
        else if (hub.FrameNumber == 50)
        {
            physics.Acceleration.Set(0f, 0f, 0f);
        }
        else if (hub.FrameNumber == SaveData.Instance.Difficulty * -30 + 120)
        {
            physics.Acceleration.Set(0f, 0f, 0.02f);
        }
    }
}
