/*
 * Drifts its object to (0,0,10), then brings up sixteen rotating bullet streams one at a time
 * while swaying left and right. When angular frame 0 arrives at frame 120, each stream gets a
 * random start angle, spin rate and speed. The isOn flags decide which streams fire every fifth
 * frame.
 */
using UnityEngine;

public class Dojo8Dan : MonoBehaviour
{
    private ScriptHub hub;
    private float[] startAngle;
    private float[] deltaAngle;
    private float[] speed;
    private bool[] isOn;
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }
	void Update () {
        Vector3 startPos = new Vector3(0, 0, 10);
        if(hub.FrameNumber < 120)
        {
            transform.position = Vector3.Lerp(transform.position, startPos, 0.1f);
            return;
        }
        else if(hub.FrameNumber == 120)
        {
            transform.position = startPos;
        }
        int angularFrameNumber = hub.FrameNumber - 120;
        if(angularFrameNumber == 0)
        {
            startAngle = new float[16];
            deltaAngle = new float[16];
            speed = new float[16];
            isOn = new bool[16];
            for(int i = 0; i < 16; ++i)
            {
                // Start angle is anywhere in a full turn, spin is 0.05 to 0.2 rad per frame, and
                // bullet speed is 0.1 to 0.2.
                startAngle[i] = hub.NextLocalRandomFloat * Mathf.PI * 2f;
                deltaAngle[i] = hub.NextLocalRandomFloat * 0.15f + 0.05f;
                speed[i] = hub.NextLocalRandomFloat * 0.1f + 0.1f;
                isOn[i] = false;
            }
        }
        // One more stream switches on every 60 frames, so stream 15 joins at angular frame 900;
        // the bound keeps the index inside the 16-entry arrays.
        if((angularFrameNumber % 60) == 0 && (angularFrameNumber / 60) < 16)
        {
            isOn[angularFrameNumber / 60] = true;
        }
        if(angularFrameNumber % 5 == 0)
        {
            for(int i = 0; i < 16; ++i)
            {
                if(!isOn[i])
                {
                    continue;
                }
                // The angle grows with the frame number, so each stream rotates at its own rate.
                float flyAngle = startAngle[i] + deltaAngle[i] * angularFrameNumber;
                GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab);
                bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * speed[i];
            }
        }
        // Each 240-frame cycle eases toward x 5 for 60 frames, holds for 60, eases toward x -5 for
        // 60, then holds again.
        int cycleFrame = angularFrameNumber % 240;
        if(cycleFrame < 60)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(5, 0, 10), 0.03f);
        }
        else if(cycleFrame >= 120 && cycleFrame < 180)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(-5, 0, 10), 0.03f);
        }
	}
}
