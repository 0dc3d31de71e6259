/*
 * Drops denser rows than the 15-bullet version, then switches to walls that sweep in from the four
 * sides in turn. Until frame 1000, a 21-bullet row falls from z 18 every 35 frames. From frame
 * 1200, every 60 frames a 23-bullet line enters from the right, top, left and bottom in rotation.
 */
using UnityEngine;

public class DojoNeedling2 : MonoBehaviour {
    private ScriptHub hub;	// Use this for initialization
	void Start () {
        hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
        if(hub.FrameNumber <= 1000 && (hub.FrameNumber % 35) == 0)
        {
            int amount = 21;
            // The gap is 30/20 = 1.5, and i runs from -10 to 10.
            float offset = 30f / (amount - 1);
            float shiftX = (hub.NextLocalRandomFloat - 0.5f) * offset;
            for(int i = -amount / 2; i <= amount / 2; ++i)
            {
                float x = shiftX + offset * i;
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, new Vector3(x, 0, 18)).GetComponent<CustomPhysics>().Velocity.Set(0, 0, -0.10f);
            }
        }
        else if(hub.FrameNumber >= 1200 && (hub.FrameNumber % 60) == 0)
        {
            int amount = 23;
            // The gap is 40/22 ≈ 1.82, so a 23-bullet line spans 40 units centred on its start
            // point.
            float offset = 40f / (amount - 1);
            Vector3 startPoint = Vector3.zero;
            Vector3 deltaPoint = Vector3.zero;
            Vector3 flyVec = Vector3.zero;
            float speed = 0.08f;
            // Frame 1200 gives 20 % 4 = 0, so the first wall comes from the right moving left, and
            // each later volley moves on to the next side.
            switch((hub.FrameNumber/60)%4)
            {
                case 0:
                    startPoint.Set(15, 0, 0);
                    deltaPoint.Set(0, 0, offset);
                    flyVec.Set(-speed, 0, 0);
                    break;
                case 1:
                    startPoint.Set(0, 0, 20);
                    deltaPoint.Set(offset, 0, 0);
                    flyVec.Set(0, 0, -speed);
                    break;
                case 2:
                    startPoint.Set(-15, 0, 0);
                    deltaPoint.Set(0, 0, offset);
                    flyVec.Set(speed, 0, 0);
                    break;
                case 3:
                    startPoint.Set(0, 0, -20);
                    deltaPoint.Set(offset, 0, 0);
                    flyVec.Set(0, 0, speed);
                    break;
            }
            // Shifting the line along its own direction by up to half a gap changes where the
            // openings fall.
            startPoint += deltaPoint * (hub.NextLocalRandomFloat - 0.5f);
            for(int i = -amount / 2; i <= amount / 2; ++i)
            {
                // Every bullet in a wall shares one velocity of 0.08 toward the far side, so the
                // wall stays straight as it crosses.
                hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, startPoint + deltaPoint * i).GetComponent<CustomPhysics>().Velocity = flyVec;
            }
        }
	}
}
