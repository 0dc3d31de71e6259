/*
 * Builds a scrolling corridor of bullets, launched from z 20, that the player must follow. Frame 1
 * lays two solid walls outside x = ±4. Every third frame after that, two bullets mark the corridor
 * edges at cursor ± offset. Moving the cursor bends the path, and shrinking the offset narrows it.
 */
using UnityEngine;

public class DojoMovement1 : MonoBehaviour {
    const float posZ = 20;
    const float speed = 0.1f;

    private ScriptHub hub;

    /// <summary>
    /// cursor is the corridor's centre x and starts at 0.
    /// </summary>
    private float cursor;

    private float offset = 4f;

    // Use this for initialization
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }

    // Update is called once per frame
    void Update()
    {
        if (hub.FrameNumber == 1)
        {
            cursor = 0f;
            offset = 4f;
            // The walls run from x -15 to -4, mirrored from 4 to 15, in steps of 0.5.
            for (float x = -15f; x <= -offset; x += 0.5f)
            {
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(x, 0, posZ)).GetComponent<CustomPhysics>().Velocity.z = -0.10f;
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(-x, 0, posZ)).GetComponent<CustomPhysics>().Velocity.z = -0.10f;
            }
        }

        // Only one branch runs per frame; these windows shift the centre by +12 over frames
        // 100–159, -24 over 200–319 and +12 over 360–419, returning it to 0.
        if (100 <= hub.FrameNumber && hub.FrameNumber < 160)
        {
            cursor += 0.2f;
        }
        else if (200 <= hub.FrameNumber && hub.FrameNumber < 320)
        {
            cursor -= 0.2f;
        }
        else if (360 <= hub.FrameNumber && hub.FrameNumber < 420)
        {
            cursor += 0.2f;
        }
        else if (450 <= hub.FrameNumber && hub.FrameNumber < 480)
        {
            // Thirty frames of -0.04 narrow the half-width from 4 to about 2.8.
            offset -= 0.04f;
        }
        else if (500 <= hub.FrameNumber && hub.FrameNumber < 600)
        {
            // At speed 0.1 the centre moves +10, then -20, then +10, ending back at 0 by frame
            // 900.
            cursor += speed;
        }
        else if (600 <= hub.FrameNumber && hub.FrameNumber < 800)
        {
            cursor -= speed;
        }
        else if (800 <= hub.FrameNumber && hub.FrameNumber < 900)
        {
            cursor += speed;
        }

        // The edge bullets fall at 0.1 per frame, the same speed as the initial walls, so they
        // line up with them.
        if (hub.FrameNumber % 3 == 0)
        {
            hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(cursor - offset, 0, posZ)).GetComponent<CustomPhysics>().Velocity.z = -0.10f;
            hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(cursor + offset, 0, posZ)).GetComponent<CustomPhysics>().Velocity.z = -0.10f;
        }
    }
}
