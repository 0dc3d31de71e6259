/*
 * Places three emitters in a row at z 10 and grows them over frames 2 to 30. From frame 60 it
 * fires one aimed bullet every other frame, rotating through the emitters.
 */
using UnityEngine;

public class DojoGuiding2 : MonoBehaviour {

    private ScriptHub hub;

    private GameObject[] shooters;

    // Use this for initialization
    void Start()
    {
        hub = GetComponent<ScriptHub>();
    }

    // Update is called once per frame
    void Update()
    {
        if (hub.FrameNumber == 1)
        {
            // 最初のフレームで敵キャラを召喚
            shooters = new GameObject[3];
            for (int i = 0; i < 3; ++i)
            {
                // x = -10 + 10i gives -10, 0 and 10 for i = 0, 1 and 2.
                shooters[i] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(-10f + 10f * i, 0, 10));
                shooters[i].transform.localScale = Vector3.zero;
            }
        }
        else if (hub.FrameNumber >= 2 && hub.FrameNumber <= 30)
        {
            // 召喚されてから0.5秒間は体が大きくなっていく
            float growthRatio = hub.FrameNumber / 15f;
            foreach (GameObject shooter in shooters)
            {
                shooter.transform.localScale = new Vector3(growthRatio, growthRatio, growthRatio);
            }
        }

        if (hub.FrameNumber >= 60 && (hub.FrameNumber % 2) == 0)
        {
            // プレイヤー機の方向に、一定のスピードで飛ぶ弾を2フレームに1発撃つ
            int shooterIndex = (hub.FrameNumber / 2) % 3;
            Vector3 flyVector = ScriptHub.PlayerShip.transform.position - shooters[shooterIndex].transform.position;
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, shooters[shooterIndex].transform.position);
            // The speed is 0.17 per frame whatever the distance, and the aim is fixed when the
            // bullet spawns.
            bullet.GetComponent<CustomPhysics>().Velocity = flyVector.normalized * 0.17f;
        }
    }
}
