/*
 * Waits until its own frame 60, then bursts into a ring of 20 slow pointy bullets, one aimed at
 * the player, and removes itself. Dojo2Dan launches it at speed 0.3 with a deceleration of 0.005
 * per frame, so it comes to rest at frame 60.
 */
using UnityEngine;

/// <summary>
/// Controls a 3rd type of projectile in Dojo 2 dan.
/// </summary>
public class Dojo2DanBigBullet : MonoBehaviour {
    private ScriptHub hub;


    void Start() {
        hub = GetComponent<ScriptHub>();
    }

    void Update() {
        if (hub.FrameNumber == 60) {
            float axisAngle = hub.AngleOfVectorToPlayer();
            for (int i = 0; i < 20; ++i) {
                float ang = axisAngle + Mathf.PI * 2 * i / 20;
                GameObject g = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                g.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(ang), 0, Mathf.Sin(ang)) * 0.05f;
            }
            hub.DeactivateSelf();
        }
    }
}
