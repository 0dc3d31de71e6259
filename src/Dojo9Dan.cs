/*
 * Rings the arena with ten emitters that take turns firing aimed rings, and the rings gain bullets
 * over time. The emitters are created at zero scale on frame 1 and reach full size at frame 30.
 * After that, every tenth frame picks the next emitter in order to fire.
 */
using UnityEngine;

public class Dojo9Dan : MonoBehaviour {
    private ScriptHub hub;
    private GameObject[] shooters;
    // Use this for initialization
    void Start () {
        hub = GetComponent<ScriptHub>();
    }
	// Update is called once per frame
	void Update () {
        int f = hub.FrameNumber;
        if(f == 1)
        {
            shooters = new GameObject[10];
            // The positions walk around the border in order, so consecutive indices are
            // neighbouring emitters.
            Vector3[] pos = new Vector3[]{new Vector3(-10, 0, 15), new Vector3(0, 0, 15), new Vector3(10, 0, 15),
                new Vector3(10, 0, 5), new Vector3(10, 0, -5),
                new Vector3(10, 0, -15), new Vector3(0, 0, -15), new Vector3(-10, 0, -15),
                new Vector3(-10, 0, -5), new Vector3(-10, 0, 5)};
            for(int i = 0; i < 10; ++i)
            {
                shooters[i] = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletBioPrefab, pos[i]);
                shooters[i].transform.localScale = Vector3.zero;
            }
        }
        if(f <= 30)
        {
            float growthRatio = f / 30f;
            foreach(GameObject shooter in shooters)
            {
                shooter.transform.localScale = new Vector3(growthRatio, growthRatio, growthRatio);
            }
        }
        else if((f % 10) == 0)
        {
            // For example, frame 40 uses index 4 and frame 100 wraps to index 0, so each emitter
            // fires once every 100 frames.
            int index = (f / 10) % shooters.Length;
            Vector3 toPlayer = ScriptHub.PlayerShip.transform.position - shooters[index].transform.position;
            float baseAngle = Mathf.Atan2(toPlayer.z, toPlayer.x);
            // A ring starts with five bullets and gains one after each of frames 600, 1200, 1800
            // and 2400, up to nine.
            int quantity = 5;
            if(f > 600)
            {
                ++quantity;
            }
            if(f > 1200)
            {
                ++quantity;
            }
            if(f > 1800)
            {
                ++quantity;
            }
            if(f > 2400)
            {
                ++quantity;
            }
            for(int i = 0; i < quantity; ++i)
            {
                // The first bullet points straight at the player and the rest are spaced evenly
                // around the full circle, all moving slowly at 0.02.
                float flyAngle = baseAngle + Mathf.PI * 2f * i / quantity;
                GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab, shooters[index].transform.position);
                bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * 0.02f;
            }
        }
	}
}
