using UnityEngine;

/// <summary>
/// Controls a Dojo 4 dan, which is a narrow stream that alternates between spewing bullets closer to the player, and far from the player.
/// </summary>
public class Dojo4Dan : MonoBehaviour {
    private ScriptHub hub;


    void Start() {
        hub = GetComponent<ScriptHub>();
    }

    void Update() {
        {
            int f = hub.FrameNumber;
            // The burst interval is 60 frames, dropping to 50, 40 and then 30 at frames 900, 1800
            // and 2700.
            int interval = 60;
            if (f >= 900) {
                interval -= 10;
            } if (f >= 1800) {
                interval -= 10;
            } if (f >= 2700) {
                interval -= 10;
            }
            

            if (f % interval == 0) {
                float centerX = hub.NextLocalRandomFloat * 20 - 10;
                float radius = hub.NextLocalRandomFloat * 9 + 1;
                // Larger rings move slower: radius 1 gives speed 0.19, radius 10 gives 0.1.
                float spd = 0.2f - radius * 0.01f;
                for (int i = 0; i < 16; ++i) {
                    float a = (float)i / 16 * 2 * Mathf.PI;
                    // The 16 bullets form a ring of that radius centred at z = 30, and the whole ring
                    // drifts straight down.
                    Vector3 spawn = new Vector3(centerX, 0, 30) + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * radius;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, spawn);
                    g.GetComponent<CustomPhysics>().Velocity.Set(0, 0, -spd);
                }
            }
        }
    }
}
