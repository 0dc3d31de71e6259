/*
 * Waits until its object enters the player area's collider bounds. SelfDestructTimer frames later
 * it bursts into a 300-bullet ring aimed at the player.
 */
using UnityEngine;

public class DojoMemorizingEnemy : MonoBehaviour {
    public int SelfDestructTimer;
    private int frameOnEnterPlayerBoundary;
    private Bounds bounds;
    private ScriptHub hub;
	// Use this for initialization
	void Start () {
        hub = GetComponent<ScriptHub>();
        // Bounds is a struct read once at start, so later changes to the boundary's collider are
        // not seen.
        bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;
        // -1 means "not entered yet"; the first frame inside the bounds records its frame number,
        // and that value is never overwritten.
        frameOnEnterPlayerBoundary = -1;
	}
	// Update is called once per frame
	void Update () {
        if(frameOnEnterPlayerBoundary < 0 && bounds.Contains(transform.position))
        {
            frameOnEnterPlayerBoundary = hub.FrameNumber;
        }
        // The equality test makes the burst happen on exactly one frame; a SelfDestructTimer of 0
        // fires on the entry frame itself.
        if(frameOnEnterPlayerBoundary >= 0 && hub.FrameNumber == frameOnEnterPlayerBoundary + SelfDestructTimer)
        {
            // SelfDestructTimer経過後に非常に広範囲で自機狙い
            int bulletCount = 300;
            float angle = hub.AngleOfVectorToPlayer();
            for(int i = 0; i < bulletCount; ++i)
            {
                // Bullets are spaced 2π/300 apart, starting at the player's direction, and all
                // move at speed 0.5.
                float flyAngle = angle + Mathf.PI * 2f * i / bulletCount;
                GameObject bullet = hub.Spawn(StaticPrefabDispenser.ScriptlessBulletPrefab);
                bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(Mathf.Cos(flyAngle), 0, Mathf.Sin(flyAngle)) * 0.5f;
            }
        }
	}
}
