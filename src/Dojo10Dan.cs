/*
 * Moves to (0, 0, 10) over the first 60 frames, then fires rings of 20 bullets at random points on
 * a timer that speeds up as the section runs. Round rings and pointy rings run on separate
 * periods, so they often fall on different frames.
 */
using UnityEngine;

/// <summary>
/// Controls a Dojo 10 dan, which is a purely random test section.
/// </summary>
public class Dojo10Dan : MonoBehaviour {
    private ScriptHub hub;


    void Start() {
        hub = GetComponent<ScriptHub>();
    }

    void Update() {
        Vector3 myPosition = new Vector3(0, 0, 10);

        // Each frame moves a tenth of the remaining way, so the object only nears the target;
        // frame 60 snaps it exactly there.
        if (hub.FrameNumber < 60) {
            transform.position = Vector3.Lerp(transform.position, myPosition, 0.1f);
            return;
        } else if (hub.FrameNumber == 60) {
            transform.position = myPosition;
        }

        {
            // f starts at 0 on frame 60, where both volleys fire, since 0 modulo anything is 0.
            int f = (hub.FrameNumber - 60);
            int interval = 12;
            // Each threshold passed lowers the period by one, from 12 down to 8 after f passes
            // 3600; for example, f = 1000 gives 11.
            if (f > 900) {
                interval -= 1;
            } if (f > 1800) {
                interval -= 1;
            } if (f > 2700) {
                interval -= 1;
            } if (f > 3600) {
                interval -= 1;
            }


            if ((f % interval) == 0) {
                // x is NextLocalRandomFloat scaled by 20 and shifted by -10, and z is scaled by 10
                // and shifted by 5.
                Vector3 spawn = new Vector3(hub.NextLocalRandomFloat * 20 - 10, 0, hub.NextLocalRandomFloat * 10 + 5);
                int cnt = 20;
                // A random start angle turns the whole ring, while the 20 bullets stay 2π/20
                // apart.
                float s = hub.NextLocalRandomFloat * Mathf.PI * 2;
                for (int i = 0; i < cnt; ++i) {
                    float angle = (float)i / cnt * Mathf.PI * 2 + s;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, spawn);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.1f;
                }
            }

            // The pointy ring runs on a period five frames longer, so at interval 12 it fires
            // every 17 frames at twice the speed.
            if ((f % (interval + 5)) == 0) {
                Vector3 spawn = new Vector3(hub.NextLocalRandomFloat * 20 - 10, 0, hub.NextLocalRandomFloat * 10 + 5);
                int cnt = 20;
                float s = hub.NextLocalRandomFloat * Mathf.PI * 2;
                for (int i = 0; i < cnt; ++i) {
                    float angle = (float)i / cnt * Mathf.PI * 2 + s;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, spawn);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.2f;
                }
            }
        }
    }
}
