using UnityEngine;

/// <summary>
/// Every 5 frames an aimed bullet is fired at speed 0.1 from the script's own position, 120 bullets
/// before frame 600.
/// </summary>
public class DojoTest : MonoBehaviour {

    private ScriptHub hub;

	// Use this for initialization
	void Start () {
        hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
        if(hub.FrameNumber < 600 && (hub.FrameNumber % 5) == 0)
        {
            GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
            bullet.GetComponent<CustomPhysics>().Velocity = hub.UnitVectorToPlayer() * 0.1f;
        }
	}
}
