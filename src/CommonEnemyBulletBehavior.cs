/*
 * Removes an enemy bullet on contact: OnTriggerEnter only records the hit, and the next Update
 * spawns the optional explosion, drops a small coin and deactivates the bullet. Contact with a
 * weak screen cleaner skips the coin, and lasers ignore the player ship.
 */
using UnityEngine;

public class CommonEnemyBulletBehavior : MonoBehaviour {
    private int layer_playerShip;
    private int layer_playerBomb;
    private int layer_screenCleaner;
    private int layer_environment;

    private ScriptHub hub;
    private bool hasCollidedOnThisFrame;
    private bool collidedWithWeakCleaner;

    public GameObject Explosion;
    public bool IsLaser;

    // Use this for initialization
    void Start () {
        this.layer_playerShip = LayerMask.NameToLayer("PlayerShip");
        this.layer_playerBomb = LayerMask.NameToLayer("PlayerBomb");
        this.layer_screenCleaner = LayerMask.NameToLayer("ScreenCleaner");
        this.layer_environment = LayerMask.NameToLayer("Environment");
        this.hub = GetComponent<ScriptHub>();
        this.hasCollidedOnThisFrame = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (this.hasCollidedOnThisFrame) {
            if (this.Explosion != null) {
                Instantiate(this.Explosion, this.transform.position, Quaternion.identity);
            }
            // Only a weak cleaner suppresses the coin; ship, bomb, strong cleaner and environment
            // contacts all drop one.
            if (!this.collidedWithWeakCleaner) {
                this.hub.DropItem(ItemType.SmallCoin, 0f);
            }

            // Cleared before deactivating so the collision is not handled again in a later Update.
            this.hasCollidedOnThisFrame = false;
            this.hub.DeactivateSelf();
        }
	}

    private void OnTriggerEnter(Collider other) {
        if ((other.gameObject.layer == this.layer_playerShip && !this.IsLaser) ||
             other.gameObject.layer == this.layer_playerBomb ||
             other.gameObject.layer == this.layer_screenCleaner ||
             other.gameObject.layer == this.layer_environment) {
            this.hasCollidedOnThisFrame = true;
            // Reset on each qualifying contact, so when several happen before Update, the last one
            // decides the coin.
            this.collidedWithWeakCleaner = false;

            if (other.gameObject.layer == this.layer_screenCleaner) {
                this.collidedWithWeakCleaner = !other.gameObject.GetComponent<ScreenCleaner>().Strong;
            }
        }
    }
}
