/*
 * Runs a four-emitter bullet pattern driven only by the hub's frame counter. On frame 1 it places
 * two spreader emitters and two sniper emitters, then grows them over the following frames. After
 * frame 60 it fires from them on schedules keyed to f, the number of frames since 60. The
 * spreaders fire mirrored streams that sweep apart as f grows and fire faster from f 900. The
 * snipers join at f 1800 with aimed shots and fire faster from f 2700. Every later frame depends
 * on frame 1 having run, because the emitter arrays are created only there.
 */
using UnityEngine;

public class Dojo6Dan : MonoBehaviour {
    private ScriptHub hub;
    private GameObject[] spreader;
    private GameObject[] sniper;
	void Start () {
        hub = GetComponent<ScriptHub>();
	}
    void Update () {
        if(hub.FrameNumber == 1)
        {
            // The spreaders sit near one edge at z -15 and the snipers near the other at z 15,
            // mirrored in x.
            spreader = new GameObject[2];
            spreader[0] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(-10f, 0, -15));
            spreader[1] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(10f, 0, -15));
            sniper = new GameObject[2];
            sniper[0] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(-10f, 0, 15));
            sniper[1] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(10f, 0, 15));
        }
        if(hub.FrameNumber < 30)
        {
            // Scale climbs linearly, e.g. frame 15 gives 0.5; the last frame in this window, 29,
            // leaves the emitters at about 0.97.
            float growthRatio = hub.FrameNumber / 30f;
            Vector3 newScale = new Vector3(growthRatio, growthRatio, growthRatio);
            foreach(GameObject shooter in spreader)
            {
                shooter.transform.localScale = newScale;
            }
            foreach(GameObject shooter in sniper)
            {
                shooter.transform.localScale = newScale;
            }
        }
        if(hub.FrameNumber < 60)
        {
            return;
        }
        // f is 0 at frame 60, so the first spreader volley fires on that frame.
        int f = hub.FrameNumber - 60;
        int interval = 6;
        // Spreaders fire every 6 frames until f 900 and every 4 frames after that.
        if(f >= 900)
        {
            interval -= 2;
        }
        if(f % interval == 0)
        {
            // deltaAngle grows 0.02 rad per frame, so the two streams turn in opposite directions
            // away from -z (1.5π); at f 60 each is 1.2 rad off, plus up to 0.05 rad of random
            // jitter either way, at speeds between 0.05 and 0.1.
            float deltaAngle = f * 0.02f;
            float flyAngle = Mathf.PI * 1.5f - deltaAngle + (hub.NextLocalRandomFloat - 0.5f) * 0.1f;
            float flySpeed = hub.NextLocalRandomFloat * 0.05f + 0.05f;
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, spreader[0].transform.position);
            bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * flySpeed;
            flyAngle = Mathf.PI * 1.5f + deltaAngle + (hub.NextLocalRandomFloat - 0.5f) * 0.1f;
            flySpeed = hub.NextLocalRandomFloat * 0.05f + 0.05f;
            bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, spreader[1].transform.position);
            bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * flySpeed;
        }
        interval = 25;
        if(f >= 2700)
        {
            interval -= 10;
        }
        // Snipers fire every 25 frames from f 1800, tightening to every 15 frames from f 2700;
        // 1800 is a multiple of 25, so the first sniper shot lands exactly at f 1800.
        if(f % interval == 0 && f >= 1800)
        {
            Vector3 toPlayer = ScriptHub.PlayerShip.transform.position - sniper[0].transform.position;
            // Aim is the direction from each sniper to the player's current position, jittered by
            // up to 0.05 rad.
            float flyAngle = Mathf.Atan2(toPlayer.z, toPlayer.x) + (hub.NextLocalRandomFloat - 0.5f) * 0.1f;
            float flySpeed = hub.NextLocalRandomFloat * 0.05f + 0.05f;
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, sniper[0].transform.position);
            bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * flySpeed;
            toPlayer = ScriptHub.PlayerShip.transform.position - sniper[1].transform.position;
            flyAngle = Mathf.Atan2(toPlayer.z, toPlayer.x) + (hub.NextLocalRandomFloat - 0.5f) * 0.1f;
            flySpeed = hub.NextLocalRandomFloat * 0.05f + 0.05f;
            bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, sniper[1].transform.position);
            bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * flySpeed;
        }
	}
}
