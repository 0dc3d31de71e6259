/*
 * Sets five emitters in an arch: three across z 10 and two at the sides at z 0. They grow in over
 * frames 2 to 30. From frame 60, on every fourth frame, one emitter fires an aimed bullet at speed
 * 0.15, and the turns go through the array in order.
 */
using UnityEngine;

public class DojoGuiding3 : MonoBehaviour {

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
            shooters = new GameObject[5];
            // Array order sets firing order: the top row from left to right, then the left side
            // emitter, then the right.
            shooters[0] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(-10f, 0, 10));
            shooters[1] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(0f, 0, 10));
            shooters[2] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(10f, 0, 10));
            shooters[3] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(-10f, 0, 0));
            shooters[4] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, new Vector3(10f, 0, 0));
            // Zero scale keeps the emitters invisible on their first frame, before growth begins
            // on frame 2.
            foreach (GameObject shooter in shooters)
            {
                shooter.transform.localScale = Vector3.zero;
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

        if (hub.FrameNumber >= 60 && (hub.FrameNumber % 4) == 0)
        {
            // プレイヤー機の方向に、一定のスピードで飛ぶ弾を4フレームに1発撃つ
            // 召喚されている場所から順番に撃つ
            int shooterIndex = (hub.FrameNumber / 4) % 5;
            Vector3 flyVector = ScriptHub.PlayerShip.transform.position - shooters[shooterIndex].transform.position;
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPointyPrefab, shooters[shooterIndex].transform.position);
            bullet.GetComponent<CustomPhysics>().Velocity = flyVector.normalized * 0.15f;
        }
    }
}
