/*
 * Every 60 frames fires a round clump of bullets at the player from z 20, cycling the launch x
 * through -10, 0 and 10. Each clump is slower and wider than the one before, because both speed
 * and radius change with the volley count.
 */
using UnityEngine;

public class DojoMovement2 : MonoBehaviour {

    private ScriptHub hub;
	// Use this for initialization
	void Start () {
        hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
        if(hub.FrameNumber % 60 == 0)
        {
            // 60フレームに1回、x座標-10, 0, 10を順番に、z座標20の位置に弾幕を張ります。
            // 弾幕を張るたびに、プレイヤー機に向かって
            // 0.006ずつ速度が落ち、広がりが大きくなった弾の塊を撃ってくるようになります
            int count = hub.FrameNumber / 60;
            float offset = 0;
            switch(count % 3)
            {
                case 0:
                    offset = -10;
                    break;
                case 1:
                    offset = 0;
                    break;
                case 2:
                    offset = 10;
                    break;
            }
            Vector3 pos = new Vector3(offset, 0, 20);
            Vector3 toPlayer = ScriptHub.PlayerShip.transform.position - pos;
            // Speed falls by 0.006 and the radius grows by 0.6 for each volley; at count 10 the
            // clump moves at 0.14 and its outer ring has radius 8.
            float initSpeed = 0.2f - count * 0.006f;
            Vector3 flyVector = toPlayer.normalized * initSpeed;
            float initOffset = 2f + count * 0.6f;
            // Five concentric rings of 2, 4, 6, 8 and 10 bullets (30 in all) sit at fifths of the
            // outer radius, each turned by a random angle; all bullets share one velocity, so the
            // clump keeps its shape.
            for(int i = 1; i <= 5; ++i)
            {
                int bulletCount = i * 2;
                float distance = initOffset * i / 5;
                float angleOffset = Mathf.PI * 2 * hub.NextLocalRandomFloat;
                for(int j = 0; j < bulletCount; ++j)
                {
                    float angle = angleOffset + Mathf.PI * 2 * j / bulletCount;
                    Vector3 offsetVec = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * distance;
                    hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, pos + offsetVec).GetComponent<CustomPhysics>().Velocity = flyVector;
                }
            }
        }
	}
}
