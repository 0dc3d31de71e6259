using UnityEngine;

/// <summary>
/// Controls a common item/drop behavior, including various vacuuming behaviors for coins.
/// </summary>
public class CommonItemBehavior : MonoBehaviour {

    /// <summary>
    /// The effect to spawn when this item is collected.
    /// </summary>
    public GameObject ItemEffect;

    /// <summary>
    /// The type of this item, which decides its behavior.
    /// </summary>
    public ItemType type;

    private int layer_playerShip, layer_screenCleaner;

    private ScriptHub hub;

    private float coinAttractDistance;

    private bool isCollectedOnThisFrame;


    // Use this for initialization
    void Start() {
        layer_playerShip = LayerMask.NameToLayer("PlayerShip");
        layer_screenCleaner = LayerMask.NameToLayer("ScreenCleaner");
        hub = GetComponent<ScriptHub>();

        coinAttractDistance = 5;

        isCollectedOnThisFrame = false;
    }

    // Update is called once per frame
    void Update() {
        // Collection is deferred from the trigger to the next Update, so the effect and
        // deactivation happen on the main frame loop and only once per pickup.
        if (isCollectedOnThisFrame) {
            if (ItemEffect != null) { // effect may not exist
                Instantiate(ItemEffect, transform.position, Quaternion.identity);
            }
            // The attraction range goes back to its default so a pooled item that is reused does
            // not keep the widened range from a screen cleaner.
            coinAttractDistance = 5;
            isCollectedOnThisFrame = false;
            hub.DeactivateSelf();
        }
        
        if (type == ItemType.Medal || type == ItemType.SmallCoin) {
            // Attraction stops while the player ship is inactive, so coins do not drift toward a
            // ship that cannot collect them.
            if (!ScriptHub.PlayerShip.GetComponent<ScriptHub>().IsActive)     return;
            Vector3 difference = ScriptHub.PlayerShip.transform.position - transform.position;
            float distance = difference.magnitude;
            
            if (distance < coinAttractDistance) {
                // Items move a fixed 0.3 units per frame toward the ship, however far away they
                // are inside the range.
                transform.position += difference.normalized * 0.3f;
            }
        }
    }

    /// <summary>
    /// Checks if this object was picked up by the player, or approached by something that makes it attracted.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == layer_playerShip) {
            isCollectedOnThisFrame = true;
        } else if (other.gameObject.layer == layer_screenCleaner) {
            // Touching a screen cleaner widens the attraction range from 5 to 50, which pulls in
            // coins from almost anywhere on screen.
            coinAttractDistance = 50;
        }
    }
}
