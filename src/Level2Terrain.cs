using UnityEngine;

/// <summary>
/// Terrain that drifts along its own tilt at a fixed speed from its first frame.
/// </summary>
public class Level2Terrain : MonoBehaviour {
	private ScriptHub hub;
	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber == 0) {
			Vector3 angle = transform.rotation.eulerAngles;
			float speed = 0.04f;
			// The speed of 0.04 is split into y and -z by the tilt about x, so a tilt of 0 gives
			// pure -z motion.
			GetComponent<CustomPhysics>().Velocity.Set(0, speed * Mathf.Sin(Mathf.Deg2Rad*angle.x), -speed * Mathf.Cos(Mathf.Deg2Rad*angle.x));
		}
	}
}
