/*
 * Fires an enemy laser along Angle, in radians on the x-z plane: it moves at half Speed while its
 * y scale grows at Speed, then at FramesBeforeCutoff stops growing and moves at full Speed.
 */
using UnityEngine;

public class CommonEnemyLaserBehavior : MonoBehaviour {
    [HideInInspector]
    public float Angle;
    [HideInInspector]
    public float Speed;
    [HideInInspector]
    public int FramesBeforeCutoff;

    private ScriptHub hub;
    private CustomPhysics physics;

	// Use this for initialization
	void Start () {
        this.hub = GetComponent<ScriptHub>();
        this.physics = GetComponent<CustomPhysics>();

        // Converts the angle into a yaw of 90 minus its degrees; Angle π/2 gives yaw 0.
        float deg = Angle * Mathf.Rad2Deg;
        deg = 90f - deg;
        this.transform.rotation = Quaternion.Euler(new Vector3(90, deg, 0));
	}
	
	// Update is called once per frame
	void Update () {
	    if (this.hub.FrameNumber == 0) {
            this.physics.Velocity = new Vector3(Mathf.Cos(this.Angle), 0f, Mathf.Sin(this.Angle)) * this.Speed * 0.5f;                
            this.physics.ScaleVelocity.Set(0f, this.Speed, 0f);
        }
        else if (this.hub.FrameNumber == this.FramesBeforeCutoff) {
            this.physics.ScaleVelocity.Set(0f, 0f, 0f);
            this.physics.Velocity = this.physics.Velocity * 2f;
        }
	}
}
