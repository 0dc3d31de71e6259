/*
 * Handles a regular enemy's HP, hit flash, death drops and score. Trigger callbacks record bullet
 * and bomb contact, and ForwardOnlyUpdate turns that into damage. At zero HP it drops items,
 * spawns an explosion, deactivates the enemy and raises EnemyKilledEvent. TwoWayUpdate runs the
 * same 10-frame flash cycle as the boss, and EnemyHistoryEntry keeps only HP and the flash flag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DropSetupStruct
{
    public bool PowerUp;
    public bool Life;
    public bool Bomb;
    public bool Medal;
    public int LargeCoin;
    public int SmallCoin;
}

public class EnemyHistoryEntry : BaseHistoryEntry {
    public int HP;
    public bool shouldFlash;
}

public class CommonEnemyBehavior : RewindableMonoBehavior<EnemyHistoryEntry> {
    public delegate void EnemyKilledDelegate(int score);
    public static event EnemyKilledDelegate EnemyKilledEvent;

    /// <summary>
    /// When false, strong screen cleaners leave this enemy alive; environment contact still kills
    /// it.
    /// </summary>
    public bool IsKilledByScreenCleaner = true;

    /// <summary>
    /// Only HP and shouldFlash are stored; the bullet set and bomb flag are not.
    /// </summary>
    protected override void WriteStateToEntry(EnemyHistoryEntry entry) {
        entry.HP = this.currentHP;
        entry.shouldFlash = this.shouldFlash;
    }
    
    protected override void RestoreStateFromEntry(EnemyHistoryEntry entry) {
        this.currentHP = entry.HP;
        this.shouldFlash = entry.shouldFlash;
    }

    public int MaxHP;
    public int CurrentHP {
        get {
            return this.currentHP;
        }
    }
    public int Score;
    public DropSetupStruct Drops;
    [Tooltip("Leave empty to use default explosion.")]
    public GameObject NonDefaultExplosion;

    private int currentHP;
    private HashSet<CommonPlayerBulletBehavior> playerBulletsOnThisFrame;
    private bool isHitByBomb;
    private bool shouldFlash;
    private int damageFromBombPerFrame;
    
    private int layer_playerBullet;
    private int layer_playerBomb;
    private int layer_screenCleaner;
    private int layer_environment;

    /// <summary>
    /// Player boundary bounds, read once in Start; bullets hurt the enemy only while its position
    /// lies inside them.
    /// </summary>
    private Bounds bounds;

    private List<Renderer> renderers;
    private List<Color> originalColors;

    private ScriptHub hub;

    private static Color flashColor = new Color(1, 0.5f, 0.5f);

    // Initialization
    void Awake() {
        CommonBombBehavior.BombDestroyedEvent += OnBombExit;
    }

    // Use this for initialization
    void Start () {
        this.currentHP = this.MaxHP;
        this.playerBulletsOnThisFrame = new HashSet<CommonPlayerBulletBehavior>();
        this.isHitByBomb = false;
        this.shouldFlash = false;
        this.layer_playerBullet = LayerMask.NameToLayer("PlayerBullet");
        this.layer_playerBomb = LayerMask.NameToLayer("PlayerBomb");
        this.layer_screenCleaner = LayerMask.NameToLayer("ScreenCleaner");
        this.layer_environment = LayerMask.NameToLayer("Environment");
        this.hub = GetComponent<ScriptHub>();
        this.bounds = ScriptHub.PlayerBoundary.GetComponent<Collider>().bounds;

        this.renderers = new List<Renderer>();
        this.originalColors = new List<Color>();
        foreach (var renderer in GetComponentsInChildren<Renderer>()) {
            // Materials without _Color are skipped, which keeps renderers and originalColors
            // parallel and limited to tintable materials.
            if (!renderer.material.HasProperty("_Color"))
                continue;

            this.renderers.Add(renderer);
            this.originalColors.Add(renderer.material.color);
        }
    }

    void OnDestroy() {
        CommonBombBehavior.BombDestroyedEvent -= OnBombExit;
    }
	
	// Update is called once per frame
	protected override void TwoWayUpdate () {
        // A hit flagged on frame 16 tints on frame 20 and reverts on frame 25, when shouldFlash is
        // cleared.
        if (this.hub.FrameNumber % 10 == 0 && this.shouldFlash) {
            for (var i = 0; i < this.renderers.Count; i++) {
                this.renderers[i].material.color = flashColor;
            }
        }
        else if (this.hub.FrameNumber % 10 == 5) {
            for (var i = 0; i < this.renderers.Count; i++) {
                this.renderers[i].material.color = this.originalColors[i];
            }

            this.shouldFlash = false;
        }
    }

    protected override void ForwardOnlyUpdate() {
        // Every distinct bullet recorded since the last forward frame deals its Damage once, then
        // the set is emptied.
        foreach (var bullet in this.playerBulletsOnThisFrame) {
            this.currentHP -= bullet.Damage;
        }
        this.playerBulletsOnThisFrame.Clear();

        // Bomb damage repeats on each forward frame until OnTriggerExit or BombDestroyedEvent
        // clears the flag: DamagePerFrame 2 over 30 frames removes 60 HP.
        if (this.isHitByBomb) {
            this.currentHP -= this.damageFromBombPerFrame;
            this.shouldFlash = true;
        }

        // Death is handled here, including HP set to zero by environment or screen-cleaner
        // contact, so those kills also drop items and award Score.
        if (this.currentHP <= 0) {
            if (this.Drops.PowerUp) {
                this.hub.DropItem(ItemType.PowerUp, 0);
            }

            if (this.Drops.Bomb) {
                this.hub.DropItem(ItemType.Bomb, 0);
            }

            if (this.Drops.Life) {
                this.hub.DropItem(ItemType.Life, 0);
            }

            if (this.Drops.Medal) {
                this.hub.DropItem(ItemType.Medal, 0);
            }

            // Each coin is a separate DropItem call, so LargeCoin 3 spawns three.
            for (var i = 0; i < this.Drops.LargeCoin; i++) {
                this.hub.DropItem(ItemType.LargeCoin, 3f);
            }

            for (var i = 0; i < this.Drops.SmallCoin; i++) {
                this.hub.DropItem(ItemType.SmallCoin, 3f);
            }
            
            GameObject explosion = null;
            if (this.NonDefaultExplosion != null) {
                explosion = NonDefaultExplosion;
            }
            else {
                explosion = StaticPrefabDispenser.DefaultEnemyExplosionPrefab;
            }

            Instantiate(explosion, this.transform.position, Quaternion.identity);

            // Clamped so that CurrentHP reads 0 rather than a negative overkill value.
            this.currentHP = 0;
            this.hub.DeactivateSelf();

            if (CommonEnemyBehavior.EnemyKilledEvent != null) {
                CommonEnemyBehavior.EnemyKilledEvent.Invoke(this.Score);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        // On bullet contact the flash is flagged here rather than in ForwardOnlyUpdate.
        if (other.gameObject.layer == this.layer_playerBullet && this.bounds.Contains(this.transform.position)) {
            this.playerBulletsOnThisFrame.Add(other.GetComponent<CommonPlayerBulletBehavior>());
            this.shouldFlash = true;
        }
        else if (other.gameObject.layer == this.layer_playerBomb) {
            this.isHitByBomb = true;
            this.damageFromBombPerFrame = other.GetComponent<CommonBombBehavior>().DamagePerFrame;
        }
        else if (other.gameObject.layer == this.layer_environment || (other.gameObject.layer == this.layer_screenCleaner && this.IsKilledByScreenCleaner && other.gameObject.GetComponent<ScreenCleaner>().Strong)) {
            this.currentHP = 0;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.layer == this.layer_playerBomb) {
            this.OnBombExit();
        }
    }

    /// <summary>
    /// Also the BombDestroyedEvent handler subscribed in Awake.
    /// </summary>
    private void OnBombExit() {
        this.isHitByBomb = false;
    }
}
