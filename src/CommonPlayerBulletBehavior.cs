using UnityEngine;

/// <summary>
/// Controls a common player bullet behavior.
/// </summary>
public class CommonPlayerBulletBehavior : MonoBehaviour {
    /// <summary>
    /// The effect to spawn upon hitting an enemy.
    /// </summary>
    public GameObject Explosion;

    /// <summary>
    /// The damage this bullet does.
    /// </summary>
    public int Damage;


    private int layer_enemyShip, layer_environment;

    private ScriptHub hub;

    private bool isHitOnThisFrame;

    // Use this for initialization
    void Start() {
        layer_enemyShip = LayerMask.NameToLayer("EnemyShip");
        layer_environment = LayerMask.NameToLayer("Environment");
        hub = GetComponent<ScriptHub>();


        isHitOnThisFrame = false;
    }

    // Update is called once per frame
    void Update() {
        // Like item pickups, a hit is acted on in Update, so several trigger contacts in one frame
        // give one explosion.
        if (isHitOnThisFrame) {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            hub.DeactivateSelf();
        }
        // The flag is cleared every frame, so only hits from the latest physics step count.
        isHitOnThisFrame = false;
    }


    /// <summary>
    /// Checks if this object hit an enemy.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        // Environment collisions also end the bullet, not only enemy hits.
        if (other.gameObject.layer == layer_enemyShip || other.gameObject.layer == layer_environment) {
            isHitOnThisFrame = true;
        }
    }
}
