/*
 * Drops rows of bullets from z 18. Until frame 1000, every 40 frames a 15-bullet row of pointy
 * bullets falls straight down at 0.1. From frame 1200, every 60 frames a 13-position row sends two
 * bullets from each spot, drifting diagonally left and right.
 */
using UnityEngine;

public class DojoNeedling1 : MonoBehaviour
{
    private ScriptHub hub;
    // Use this for initialization
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }

    // Update is called once per frame
    void Update()
    {
        if (hub.FrameNumber <= 1000 && (hub.FrameNumber % 40) == 0)
        {
            int amount = 15;
            // A spacing of 30/14 ≈ 2.14 spans x -15 to 15, and a random shift of up to half a gap
            // either way moves the openings each volley.
            float offset = 30f / (amount - 1);
            float shiftX = (hub.NextLocalRandomFloat - 0.5f) * offset;
            // amount / 2 is integer division giving 7, so i runs from -7 to 7, which is exactly 15
            // bullets.
            for(int i = -amount / 2; i <= amount / 2; ++i)
            {
                float x = shiftX + offset * i;
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, new Vector3(x, 0, 18)).GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.10f);
            }
        }
        else if(hub.FrameNumber >= 1200 && (hub.FrameNumber % 60) == 0)
        {
            int amount = 13;
            float offset = 40f / (amount - 1);
            float shift = (hub.NextLocalRandomFloat - 0.5f) * offset;
            for(int i = -amount / 2; i <= amount / 2; ++i)
            {
                float x = shift + offset * i;
                // Here the spacing is 40/12 ≈ 3.33 across x -20 to 20, and the paired ±0.02 x
                // velocities make neighbouring rows cross into a lattice.
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(x, 0, 18)).GetComponent<CustomPhysics>().Velocity.Set(0.02f, 0, -0.08f);
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, new Vector3(x, 0, 18)).GetComponent<CustomPhysics>().Velocity.Set(-0.02f, 0, -0.08f);
            }
        }
    }
}
