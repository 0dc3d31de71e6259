using UnityEngine;

/// <summary>
/// Controls a Dojo 5 dan, which is periodic spiral spawns at the center of the screen, with periodic, gradually increasing spawns aimed at the player.
/// </summary>
public class Dojo5Dan : MonoBehaviour {

    private ScriptHub hub;

    void Start() {
        hub = GetComponent<ScriptHub>();
    }
    
    void Update() {
        Vector3 myPosition = new Vector3(0, 0, 0);

        if (hub.FrameNumber < 120) {
            transform.position = Vector3.Lerp(transform.position, myPosition, 0.1f);
            return;
        } else if (hub.FrameNumber == 120) {
            transform.position = myPosition;
        }

        {
            int f = (hub.FrameNumber - 120) % 900;
            // cycle counts completed 900-frame cycles; each adds spiral arms and bullets in the aimed ring.
            int cycle = (hub.FrameNumber - 120) / 900;

            if (f > 60 && f % 4 == 0) {
                int armCount = cycle + 6;
                // The factor is 1/840, so the spiral turns 2*PI*(f-60)/840, about 1.7 turns over
                // the rest of the cycle.
                float a = 2 * Mathf.PI * (f - 60) * 0.0011904762f;
                // Odd cycles spin the spiral the other way.
                if (cycle % 2 == 1) {
                    a = -a;
                }
                for (int i = 0; i < armCount; ++i) {
                    float angle = a + 2 * Mathf.PI * i / armCount;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.2f;
                }
            }

            if (f % 45 == 0) {
                // The aimed ring has 8 bullets in the first cycle and 2 more in each later cycle.
                int cnt = cycle * 2 + 8;
                float s = hub.AngleOfVectorToPlayer();
                for (int i = 0; i < cnt; ++i) {
                    float angle = s + (2 * Mathf.PI) * i / cnt;
                    GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                    g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * 0.1f;
                }
            }
        }
    }
}
