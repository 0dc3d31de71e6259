using UnityEngine;

/// <summary>
/// Controls a Dojo 3 dan, which is two alternating streams that come from both directions.
/// </summary>
public class Dojo3Dan : MonoBehaviour {
    private ScriptHub hub;


    void Start() {
        hub = GetComponent<ScriptHub>();
    }

    void Update() {
        int f = hub.FrameNumber % 1200;
        int cycle = hub.FrameNumber / 1200;
        // A random z is drawn every frame, even when nothing spawns, so the local random sequence
        // advances once per frame.
        float z = hub.NextLocalRandomFloat * 50 - 10;

        // The interval goes from 4 frames down by one each 1200-frame cycle; from frame 4800 on it
        // reaches 0 and the modulo throws.
        int interval = 4 - cycle;

        // The first half of each cycle fires from the right edge, and the second half from the
        // left, both moving diagonally down.
        if ((f % interval) == 0 && f < 600) {
            GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, new Vector3(15, 0, z));
            // Velocity is a struct field, so Set changes the component's stored velocity in place.
            g.GetComponent<CustomPhysics>().Velocity.Set(-0.1f, 0, -0.1f);
        } else if ((f % interval) == 0 && f < 1200) {
            GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, new Vector3(-15, 0, z));
            g.GetComponent<CustomPhysics>().Velocity.Set(0.1f, 0, -0.1f);
        }

    }
}
