/*
 * Spawns one emitter at (0,0,10), grows it, and from frame 60 fires a single aimed bullet every 20
 * frames.
 */
using UnityEngine;

public class DojoGuiding1 : MonoBehaviour {

    private ScriptHub hub;

    private GameObject shooter;

	// Use this for initialization
	void Start () {
        hub = GetComponent<ScriptHub>();
	}

	// Update is called once per frame
	void Update () {
        if(hub.FrameNumber == 1)
        {
            // 最初のフレームで敵キャラを召喚
            shooter = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(0, 0, 10));
            shooter.transform.localScale = Vector3.zero;
        }
        else if(hub.FrameNumber >= 2 && hub.FrameNumber <= 30)
        {
            // 召喚されてから0.5秒間は体が大きくなっていく
            float growthRatio = hub.FrameNumber / 15f;
            // Because the ratio divides by 15, the scale passes 1 at frame 15 and stops at 2 at
            // frame 30, where it then stays.
            shooter.transform.localScale = new Vector3(growthRatio, growthRatio, growthRatio);
        }

        if(hub.FrameNumber >= 60 && (hub.FrameNumber % 20) == 0)
        {
            // プレイヤー機の方向に、一定のスピードで飛ぶ弾を20フレームに1発撃つ
            Vector3 flyVector = ScriptHub.PlayerShip.transform.position - shooter.transform.position;
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, shooter.transform.position);
            // Normalising keeps the speed at 0.15 whatever the distance; the aim is fixed at
            // spawn, so the bullet flies straight toward where the player was.
            bullet.GetComponent<CustomPhysics>().Velocity = flyVector.normalized * 0.15f;
        }
	}
}
