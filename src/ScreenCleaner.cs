/*
 * Grows its sphere collider linearly with the hub's frame count and deactivates the hub once that
 * count reaches Life.
 */
using UnityEngine;

public class ScreenCleaner : MonoBehaviour
{
    public int Life;

    public float MaxColliderRadius;

    private ScriptHub hub;
    
    private SphereCollider col;
    
    [Tooltip("A \"Strong\" cleaner kills all enemies and turns enemy bullets into coins, while a weak cleaner just clears enemy bullets.")]
    [HideInInspector]
    public bool Strong = true;
	// Use this for initialization
	void Start ()
    {
        hub = GetComponent<ScriptHub>();
        col = GetComponent<SphereCollider>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Example: Life 30 and MaxColliderRadius 6 give radius 3 at frame 15, then 6 at frame 30,
        // when the hub deactivates.
        col.radius = hub.FrameNumber * MaxColliderRadius / Life;
        if (hub.FrameNumber == Life)
        {
            hub.DeactivateSelf();
        }
	}
}
