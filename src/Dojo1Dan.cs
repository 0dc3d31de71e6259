/*
 * Moves to (0, 0, 10) over the first 60 frames, then repeats a 530-frame pattern. Two sweeping
 * four-bullet fans aimed at the player come first, followed by a pair of pointy streams that turn
 * in opposite directions through a full circle.
 */
using UnityEngine;

/// <summary>
/// Controls a Dojo 1 dan, which is a form of a very slow stream aimed at the player, with 2 kinds of spreads aimed at the player.
/// </summary>
public class Dojo1Dan : MonoBehaviour {
    private ScriptHub hub;

    /// <summary>
    /// Keeps the aimed angle between frames, because it is only recomputed at f = 40 and f = 180
    /// and is used in the volleys after each.
    /// </summary>
    private float angle;


    void Start() {
        hub = GetComponent<ScriptHub>();
    }

    void Update() {
        Vector3 myPosition = new Vector3(0, 0, 10);

        if (hub.FrameNumber < 60) {
            transform.position = Vector3.Lerp(transform.position, myPosition, 0.1f);
            return;
        } else if (hub.FrameNumber == 60) {
            transform.position = myPosition;
        }

        {
            int f = (hub.FrameNumber - 60) % 530;
            if (f == 40 || f == 180) {
                // This runs before the volley checks, so the volley at f = 40 or 180 already uses
                // the fresh angle.
                angle = hub.AngleOfVectorToPlayer();
            }

            // Five volleys, at f = 40, 60, 80, 100 and 120; the base angle steps back by 0.2 per
            // volley, from the aimed angle down to aimed minus 0.8.
            if (f % 20 == 0 && f >= 40 && f <= 120) {
                float ang = angle - ((f / 20 - 2) * 0.2f);
                for (int i = 0; i < 4; ++i) {
                    // The four bullets sit 0.4 radians apart, so the fan spans 1.2 radians
                    // starting at the base angle.
                    float curAng = ang + i * 0.4f;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(curAng), 0, Mathf.Sin(curAng)) * 0.1f;
                }
            } else if (f % 20 == 0 && f >= 180 && f <= 260) {
                // Mirrors the first fan: at f = 180 the base is the aimed angle and at f = 260 it
                // is aimed plus 0.8, with bullets laid out toward smaller angles.
                float ang = angle + ((f / 20 - 9) * 0.2f);
                for (int i = 0; i < 4; ++i) {
                    float curAng = ang - i * 0.4f;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(curAng), 0, Mathf.Sin(curAng)) * 0.1f;
                }
            } else if (f % 5 == 0 && f >= 350 && f <= 500) {
                // Both streams start pointing toward negative z, at -π/2.
                float s = -Mathf.PI / 2;
                // offset rises by 2π/30 every 5 frames, from 0 at f = 350 to 2π at f = 500, so
                // each stream turns a full circle across 31 volleys.
                float offset = ((f / 5) - 70) * Mathf.PI * 2 / 30;
                float leftAngle = s - offset;
                float rightAngle = s + offset;

                // Each stream fires two bullets along the same angle, at speeds 0.1 and 0.15.
                GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(leftAngle), 0, Mathf.Sin(leftAngle)) * 0.1f;
                g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(leftAngle), 0, Mathf.Sin(leftAngle)) * 0.15f;
                g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(rightAngle), 0, Mathf.Sin(rightAngle)) * 0.1f;
                g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(rightAngle), 0, Mathf.Sin(rightAngle)) * 0.15f;
            }
        }
    }
}
