using UnityEngine;

/// <summary>
/// Controls a Dojo 2 dan, which is a wave aimed at the player, a point spread with intentional curving, and a large stream.
/// </summary>
public class Dojo2Dan : MonoBehaviour {
    public GameObject BigBullet;
    private ScriptHub hub;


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
            // cycle counts completed 480-frame loops and raises the size of the big-bullet phase.
            int f = (hub.FrameNumber - 60) % 480;
            int cycle = (hub.FrameNumber - 60) / 480;
            if (f % 3 == 0 && f <= 120) {
                // This is a 4-way cross that rotates 9 degrees every 3 frames; 40 steps make a
                // full turn.
                float angle = -Mathf.PI / 2 + Mathf.PI * 2 * (f / 3) / 40;
                for (int i = 0; i < 4; ++i) {
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.15f;
                    angle += Mathf.PI / 2;
                }
            } else if (f % 3 == 0 && f >= 180 && f <= 300) {
                // The opposite spin starts half a step off, so its bullets fall between those of
                // the first wave.
                float angle = -Mathf.PI / 2 - Mathf.PI * 2 * ((f / 3) - 60 + 0.5f) / 40;
                for (int i = 0; i < 4; ++i) {
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.15f;
                    angle += Mathf.PI / 2;
                }
            } else if (f % 10 == 0 && f >= 360 && f <= 360 + 10 * cycle) {
                // In cycle 0 a single bullet goes at 1.5 PI, straight down; later cycles spread
                // bullets from PI in steps of PI/cycle, for example 1.0, 1.5, 2.0 PI in cycle 2.
                float angle = Mathf.PI * (1 + ((cycle == 0) ? 0.5f : ((1f / cycle) * ((f / 10) - 36))));
                Vector3 velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));


                CustomPhysics c = hub.Spawn(BigBullet).GetComponent<CustomPhysics>();
                c.Velocity = velocity * 0.3f;
                // Acceleration opposes velocity, so the bullet slows down; with 0.3 and -0.005 per
                // frame it would stop after 60 frames.
                c.Acceleration = velocity * -0.005f;
            }
        }
    }
}
