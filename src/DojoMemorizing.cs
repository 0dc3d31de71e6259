using UnityEngine;

/// <summary>
/// Spawns the Enemy prefab on a fixed timetable, so the sequence is the same on every run. The
/// else-if chain is checked from top to bottom, and each branch owns its own window of frames. Each
/// window has its own spawn point and velocity. Between windows there are gaps where nothing
/// spawns.
/// </summary>
public class DojoMemorizing : MonoBehaviour
{
    /// <summary>
    /// Every branch reads a CustomPhysics component from the spawned object, so the prefab assigned
    /// here has to carry one.
    /// </summary>
    public GameObject Enemy;
    private ScriptHub hub;
    // Use this for initialization
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }

    // Update is called once per frame
    void Update()
    {
        // Spawns every 30 frames up to 150 at x 0; later windows give five spawns at x -8
        // (210–330), five at x 8 (450–570), eight moving right from x -15 (660–1080) and eight
        // moving left from x 15 (1200–1620).
        if(hub.FrameNumber % 30 == 0 && hub.FrameNumber <= 150)
        {
            GameObject obj = hub.Spawn(Enemy, new Vector3(0, 0, 20));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.20f);
        }
        else if(hub.FrameNumber % 30 == 0 && 210 <= hub.FrameNumber && hub.FrameNumber <= 330)
        {
            GameObject obj = hub.Spawn(Enemy, new Vector3(-8f, 0, 20));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.20f);
        }
        else if (hub.FrameNumber % 30 == 0 && 450 <= hub.FrameNumber && hub.FrameNumber <= 570)
        {
            GameObject obj = hub.Spawn(Enemy, new Vector3(8f, 0, 20));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.20f);
        }
        else if (hub.FrameNumber % 60 == 0 && 660 <= hub.FrameNumber && hub.FrameNumber <= 1080)
        {
            GameObject obj = hub.Spawn(Enemy, new Vector3(-15f, 0, 10));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0.12f, 0, 0);
        }
        else if (hub.FrameNumber % 60 == 0 && 1200 <= hub.FrameNumber && hub.FrameNumber <= 1620)
        {
            GameObject obj = hub.Spawn(Enemy, new Vector3(15f, 0, 5));
            obj.GetComponent<CustomPhysics>().Velocity.Set(-0.12f, 0, 0);
        }
        else if (hub.FrameNumber % 40 == 0 && 1720 <= hub.FrameNumber && hub.FrameNumber <= 1960)
        {
            // index runs from 0 to 6, stepping x from -7.5 to 7.5 by 2.5.
            int index = (hub.FrameNumber - 1720) / 40;
            GameObject obj = hub.Spawn(Enemy, new Vector3(-7.5f + 2.5f * index, 0, 20));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.20f);
        }
        else if (hub.FrameNumber % 40 == 0 && 2080 <= hub.FrameNumber && hub.FrameNumber <= 2560)
        {
            // index climbs from 0 to 12, and values above 6 fold back as 12 - index; e.g. index 8
            // becomes 4, at x 2.5, and frame 2560 ends back at x -7.5.
            int index = (hub.FrameNumber - 2080) / 40;
            if(index > 6)
            {
                index = 12 - index;
            }
            GameObject obj = hub.Spawn(Enemy, new Vector3(-7.5f + 2.5f * index, 0, 20));
            obj.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.20f);
        }
    }
}
