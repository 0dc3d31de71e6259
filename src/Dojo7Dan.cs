/*
 * Glides its own object to (0,0,10), then orbits four emitters around it and sprays spiralling
 * bullets from whichever emitters are switched on. Before frame 60 the object eases toward the
 * start point. At frame 60 it snaps onto the point and the emitters are created at zero scale. The
 * emitters switch on in stages, each growing over 30 frames: emitter 0 at angular frame 0, the
 * opposite emitter 2 at 600, and the other two at 1200. From angular frame 1800 an aimed laser is
 * added every 60 frames.
 */
using UnityEngine;

public class Dojo7Dan : MonoBehaviour {
    private ScriptHub hub;
    private GameObject[] shooters;
    private bool[] shooterActive;
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }
	void Update () {
        Vector3 startPos = new Vector3(0, 0, 10);
        if(hub.FrameNumber < 60)
        {
            // Each frame moves 10% of the remaining distance, so the object approaches the point
            // without landing on it until the snap at frame 60.
            transform.position = Vector3.Lerp(transform.position, startPos, 0.1f);
            return;
        }
        else if(hub.FrameNumber == 60)
        {
            transform.position = startPos;
        }
        // angularFrameNumber is 0 at frame 60 and drives the orbit, the staged activation and the
        // firing rate.
        int angularFrameNumber = hub.FrameNumber - 60;
        if(angularFrameNumber == 0)
        {
            shooters = new GameObject[4];
            shooterActive = new bool[4];
            for(int i = 0; i < 4; ++i)
            {
                shooters[i] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab);
                shooters[i].transform.localScale = Vector3.zero;
                shooterActive[i] = false;
            }
        }
        // The ring turns 0.01 rad per frame, and the four emitters stay 90 degrees apart on a
        // radius of 8.
        float deltaAngle = angularFrameNumber * 0.01f;
        for(int i = 0; i < 4; ++i)
        {
            float shootAngle = deltaAngle + i * Mathf.PI * 0.5f;
            shooters[i].transform.position = transform.position + 
                new Vector3(Mathf.Cos(shootAngle), 0, Mathf.Sin(shootAngle)) * 8f;
        }
        // shooterActive entries are set but never cleared here, so an emitter keeps firing after
        // its growth window ends.
        if(0 <= angularFrameNumber && angularFrameNumber <= 30)
        {
            shooterActive[0] = true;
            float ratio = angularFrameNumber / 30f;
            shooters[0].transform.localScale = new Vector3(ratio, ratio, ratio);
        }
        else if(600 <= angularFrameNumber && angularFrameNumber <= 630)
        {
            shooterActive[2] = true;
            float ratio = (angularFrameNumber - 600) / 30f;
            shooters[2].transform.localScale = new Vector3(ratio, ratio, ratio);
        }
        else if(1200 <= angularFrameNumber && angularFrameNumber <= 1230)
        {
            shooterActive[1] = true;
            shooterActive[3] = true;
            float ratio = (angularFrameNumber - 1200) / 30f;
            shooters[1].transform.localScale = new Vector3(ratio, ratio, ratio);
            shooters[3].transform.localScale = new Vector3(ratio, ratio, ratio);
        }
        // Before angular frame 1200 the interval is 1, so active emitters fire every frame; from
        // 1200, with all four on, they fire every other frame.
        int interval = 2;
        if(angularFrameNumber < 1200)
        {
            --interval;
        }
        if(angularFrameNumber % interval == 0)
        {
            for(int i = 0; i < 4; ++i)
            {
                if(!shooterActive[i])
                {
                    continue;
                }
                float shootAngle = deltaAngle + i * Mathf.PI * 0.5f;
                // Each bullet leaves perpendicular to its emitter's radius, plus a twist of 0.1
                // rad per frame, so successive shots curl into a spiral at speed 0.15.
                float flyAngle = shootAngle + Mathf.PI * 0.5f + angularFrameNumber * 0.1f;
                GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, shooters[i].transform.position);
                bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * 0.15f;
            }
        }
        if(1800 <= angularFrameNumber && angularFrameNumber % 60 == 0)
        {
            // The laser's angle is taken from the hub's angle to the player at spawn time, so it
            // aims where the player was then.
            GameObject laserObj = hub.Spawn(StaticPrefabDispenser.ScriptlessLaserPrefab);
            CommonEnemyLaserBehavior laserBehavior = laserObj.GetComponent<CommonEnemyLaserBehavior>();
            laserBehavior.Angle = hub.AngleOfVectorToPlayer();
            laserBehavior.FramesBeforeCutoff = 30;
            laserBehavior.Speed = 0.2f;
        }
	}
}
