using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-object hub for rewind history, activation state, seeded randomness and pooled spawning. It
/// records its own active flag and drives history writing and restoring for every rewindable
/// component on the same object.
/// </summary>
public class ScriptHub : RewindableMonoBehavior<ScriptHubHistoryEntry> {
    // Utility variables
    private static int globalSeed;
    private static System.Random globalRNG = null;
    private System.Random localRNG;

    //////////////////////////////////////////////////////////////////
    // To be rewinded by frame
    private UngenericRewindableMonoBehavior[] rewindableComponents;
    //////////////////////////////////////////////////////////////////

    // For debugging
    [Tooltip("Set this to non-zero to skip part of script. For debugging only.")]
    public int StartFrame;

    // Auxuliary information for gameplay
    private int frameNumber;
    private bool isActive;
    private int frameNumberOfLastDeactivation;

    // Dictionary to store statuses of components before pausing for reanabling them later
    private Dictionary<MonoBehaviour, bool> enabledTableBeforePausing;

    // If key is not null, this object is respawnable
    private GameObject keyInObjectPool;

    // Enemy bullet count
    public static int EnemyBulletCount = 0;

    // Particle count
    public static int ParticleCount = 0;

    // Game states
    public static bool GameIsPaused = false;
    public static bool GameIsRewinding = false;

    // Rewind length
    public static int RewindLength = 300;

    // Forbids saving rewind history, turned on for a short while on retry
    private static bool temporaryRewindBan = false;

    // Set of all script hubs
    public static HashSet<ScriptHub> AllScriptHubs = new HashSet<ScriptHub>();

    // Retreive active status from history
    protected override void WriteStateToEntry(ScriptHubHistoryEntry entry) {
        entry.isActive = isActive;
    }
    protected override void RestoreStateFromEntry(ScriptHubHistoryEntry entry) {
        // Only transitions are acted on, so restoring an unchanged state leaves components and
        // renderers as they are.
        if (isActive && !entry.isActive) {
            DeactivateSelf();
        } else if (!isActive && entry.isActive) {
            ReactivateSelf();
            // Counted again, as DeactivateSelf uncounted it.
            if (GetComponent<CommonEnemyBulletBehavior>() != null) {
                ++EnemyBulletCount;
            }
        }
    }

    // Reset global RNG and regenerate seed
    public static void ResetGlobalRNG() {
        // The next read of NextGlobalRandom then draws a fresh seed, so runs after this differ
        // unless GlobalSeed is set first.
        globalRNG = null; // Will be constructed the next time call to NextGlobalRandom
    }
    // Global RNG
    static int NextGlobalRandom {
        get {
            // Lazy creation: the first draw after a reset picks a time-based seed and stores it in
            // globalSeed, so the run can be reproduced later.
            if (globalRNG == null) {
                // Use the current system time as seed (to initialize everything)
                globalSeed = new System.Random().Next();
                globalRNG = new System.Random(globalSeed);
            }
            return globalRNG.Next();
        }
    }
    // For movie saving
    public static int GlobalSeed {
        get {
            return globalSeed;
        }
        set {
            // Setting the seed rebuilds the RNG at once, so replaying a saved seed gives the same
            // global sequence.
            globalSeed = value;
            globalRNG = new System.Random(globalSeed);
        }
    }
    // Local RNG
    System.Random LocalRNG {
        get {
            if (localRNG == null) {
                // Each hub that was not seeded by Spawn takes its seed from the global sequence,
                // so the seeds depend on the order in which hubs first ask for randomness.
                localRNG = new System.Random(NextGlobalRandom);
            }
            return localRNG;
        }
    }
    // Accessors for globally relevant gameObjects
    static GameObject playerShip = null;
    public static GameObject PlayerShip {
        get {
            // The lookup is cached, but a destroyed object compares equal to null in Unity, so the
            // find runs again after a scene reload.
            if (playerShip == null) {
                playerShip = GameObject.Find("PlayerShip");
            }
            return playerShip;
        }
    }
    static GameObject playerBoundary = null;
    public static GameObject PlayerBoundary {
        get {
            if (playerBoundary == null) {
                playerBoundary = GameObject.Find("PlayerBoundary");
            }
            return playerBoundary;
        }
    }
    static GameObject gameBoundary = null;
    public static GameObject GameBoundary {
        get {
            if (gameBoundary == null) {
                gameBoundary = GameObject.Find("GameBoundary");
            }
            return gameBoundary;
        }
    }
    static GameObject mainCamera = null;
    public static GameObject MainCamera {
        get {
            if (mainCamera == null) {
                mainCamera = GameObject.Find("Main Camera");
            }
            return mainCamera;
        }
    }
    static GameObject levelManagerObject = null;
    public static GameObject LevelManagerObject {
        get {
            if (levelManagerObject == null) {
                levelManagerObject = GameObject.Find("LevelManager");
            }
            return levelManagerObject;
        }
    }
    static LevelManager levelManager = null;
    public static LevelManager LevelManager {
        get {
            if (levelManager == null) {
                // The LevelManager object must be findable by name here or this access throws.
                levelManager = LevelManagerObject.GetComponent<LevelManager>();
            }
            return levelManager;
        }
    }

    // Is rewinding allowed ?
    public static bool RewindEnabled {
        get {
            // Reads the cached field, not the property, so rewind stays off until something has
            // touched LevelManager.
            if (levelManager == null) {
                return false;
            }
            return !levelManager.GetComponent<PauseManager>().GameIsIdle && SaveData.Instance.RewindEnabled && !temporaryRewindBan;
        }
    }
    // Stop saving rewind states for a moment
    public static void ToggleTemporaryRewindBan(bool ban) {
        temporaryRewindBan = ban;
        // Lifting the ban wipes all histories, so rewind cannot cross back past a retry.
        if (!ban) {
            // Call to delete rewindable informtion from bullets (this immediately follows a level reset except when this game starts)
            foreach (ScriptHub scriptHub in AllScriptHubs) {
                scriptHub.OnTemporaryRewindBanTurnedOff();
            }
        }
    }
	
    // Frame number
    public int FrameNumber {
        get {
            return frameNumber;
        }
    }

    // Number of rewindable frames
    public int NumberOfRewindableFrames {
        get {
            return historyStack.Count;
        }
    }

    // Convenience functions
    public Vector3 UnitVectorToPlayer() {
        return (PlayerShip.transform.position - transform.position).normalized;
    }

    public float AngleOfVectorToPlayer() {
        Vector3 unitVectorToPlayer = UnitVectorToPlayer();
        // Angle on the XZ plane in radians: z acts as the vertical axis, so a player straight
        // along +z gives PI/2.
        return Mathf.Atan2(unitVectorToPlayer.z, unitVectorToPlayer.x);
    }

    // Clear screen
    public GameObject ClearScreen() {
        return Spawn(StaticPrefabDispenser.ScreenCleanerPrefab, Vector3.zero);
    }

    // Drop an item
    public GameObject DropItem(ItemType type, float scatterDistance = 0) {
        Vector3 pos = transform.position;
        // Items appear one unit below the dropper on y, so they draw underneath it.
        pos.y -= 1f;
        switch (type) {
            case ItemType.Life:
                return Spawn(StaticPrefabDispenser.LifeItemPrefab, pos, Quaternion.Euler(90, 0, 0));
            case ItemType.Bomb:
                return Spawn(StaticPrefabDispenser.BombItemPrefab, pos, Quaternion.Euler(90, 0, 0));
            case ItemType.PowerUp:
                return Spawn(StaticPrefabDispenser.PowerUpPrefab, pos, Quaternion.Euler(90, 0, 0));
            case ItemType.LargeCoin: {
                    // Random angle and radius make a scatter within scatterDistance. With the
                    // default of 0 the coin lands exactly at pos.
                    var randomAngle = NextLocalRandomFloat * 2 * Mathf.PI;
                    var randomDistance = NextLocalRandomFloat * scatterDistance;
                    var offset = new Vector3(Mathf.Cos(randomAngle), 0, Mathf.Sin(randomAngle)) * randomDistance;
                    return Spawn(StaticPrefabDispenser.LargeCoinPrefab, pos + offset);
                }
            case ItemType.SmallCoin: {
                    var randomAngle = NextLocalRandomFloat * 2 * Mathf.PI;
                    var randomDistance = NextLocalRandomFloat * scatterDistance;
                    var offset = new Vector3(Mathf.Cos(randomAngle), 0, Mathf.Sin(randomAngle)) * randomDistance;
                    return Spawn(StaticPrefabDispenser.SmallCoinPrefab, pos + offset);
                }
            case ItemType.Medal:
                return Spawn(StaticPrefabDispenser.MedalPrefab, pos);
            default:
                // Unhandled item types spawn nothing and return null.
                return null;
        }
    }

    // Return random int
    public int NextLocalRandom {
        get {
            return LocalRNG.Next();
        }
    }

    // Return random double in [0, 1)
    public double NextLocalRandomDouble {
        get {
            return LocalRNG.NextDouble();
        }
    }

    // Return random float in [0, 1)
    public float NextLocalRandomFloat {
        get {
            return (float)NextLocalRandomDouble;
        }
    }

    // Reset local RNG to initial state
    public void ResetLocalRNG() {
        // A fixed seed of 0 makes every hub reset this way produce the same sequence.
        localRNG = new System.Random(0);
    }

    // Accessor for activity status
    public bool IsActive {
        get { return isActive; }
    }

    // Passivate self (sets components inactive and other maintenances)
    public void DeactivateSelf() {
        MonoBehaviour[] components = GetComponents<MonoBehaviour>();

        // Exceptions: Transform, PlayerController, This, CustomPhysics, PlayerStateMachine
        foreach (MonoBehaviour component in components) {
            Type type = component.GetType();
            // Transform is never a MonoBehaviour, so that check never matches. The listed scripts
            // keep running while the object is inactive.
            if (type != typeof(Transform)
                && type != typeof(PlayerController)
                && type != typeof(ScriptHub)
                && type != typeof(CustomPhysics)
                && type != typeof(PlayerStateMachine)) {
                component.enabled = false;
            }
        }

        // Turn off all renderers recursively
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        foreach (Renderer renderer in renderers) {
            renderer.enabled = false;
        }

        // Turn off collider
        Collider collider = GetComponent<Collider>();
        if (collider != null) {
            collider.enabled = false;
        }

        // Update activity status
        isActive = false;
        // Marks the frame the pooled object's lifetime countdown starts from; see TwoWayUpdate.
        frameNumberOfLastDeactivation = frameNumber;

        // Count
        if (GetComponent<CommonEnemyBulletBehavior>() != null) {
            // Keeps EnemyBulletCount balanced with the increment in Spawn.
            --EnemyBulletCount;
        }
    }

    // Reactivate self from within
    public void ReactivateSelf() {
        MonoBehaviour[] components = GetComponents<MonoBehaviour>();

        // Re-enable all components
        foreach (MonoBehaviour component in components) {
            // Turns on every script, including ones that were off before deactivation.
            component.enabled = true;
        }

        // Turn on all renderers recursively
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        foreach (Renderer renderer in renderers) {
            renderer.enabled = true;
        }

        // Turn on collider
        Collider collider = GetComponent<Collider>();
        if (collider != null) {
            collider.enabled = true;
        }

        // Update activity status
        isActive = true;
    }

    private void Awake() {
        AllScriptHubs.Add(this);

        // Cached once, so rewindable components added later are not recorded.
        rewindableComponents = GetComponents<UngenericRewindableMonoBehavior>();
    }

    private void OnDestroy() {
        AllScriptHubs.Remove(this);
    }
	
    // Use this for initialization
    void Start() {
        Reset();
    }

    // Update is called once per frame
    protected override void TwoWayUpdate() {
        if (GameIsRewinding) {
            // When rewinding, the frame counter runs backwards. Objects spawned after the rewind
            // point fall below zero and go back to the pool.
            --frameNumber;

            // Delete if frameNumber < 0 and not level event receiver
            if (frameNumber < 0 && gameObject.GetComponent<LevelEventReceiver>() == null) {
                // An active bullet leaves the count as it goes back to the pool.
                if (isActive && GetComponent<CommonEnemyBulletBehavior>() != null) {
                    --EnemyBulletCount;
                }
                ObjectPoolManager.ReturnToPool(keyInObjectPool, gameObject);
                return;
            }

            foreach (UngenericRewindableMonoBehavior rewindableComponent in rewindableComponents) {
                // Inactive objects still restore the hub and the player state machine, so
                // reactivation and player state come back correctly.
                if (isActive || rewindableComponent is ScriptHub || rewindableComponent is PlayerStateMachine) {
                    rewindableComponent.RestoreHistory();
                }
            }
        } else {
            // An inactive object is returned to the pool exactly RewindLength frames after it
            // deactivated, since rewind can no longer reach it. Example: deactivated at 1000,
            // returned at 1300.
            ++frameNumber;

            // Delete if frameNumber == frameNumberOfLastDeactivaion + RewindLength and not player or level manager
            if (!isActive 
                && frameNumber == frameNumberOfLastDeactivation + RewindLength 
                && gameObject != PlayerShip 
                && gameObject != LevelManagerObject) {
                ObjectPoolManager.ReturnToPool(keyInObjectPool, gameObject);
                return;
            }

            foreach (UngenericRewindableMonoBehavior rewindableComponent in rewindableComponents) {
                if (isActive || rewindableComponent is ScriptHub || rewindableComponent is PlayerStateMachine) {
                    // Same filter as restoring, so an inactive object's other components record
                    // nothing.
                    rewindableComponent.WriteHistory();
                }
            }
        }
    }
    protected override void ForwardOnlyUpdate() {
    }

    // Reset
    public void Reset() {
        // Set frame number
        frameNumber = StartFrame;

        // Reset activity status
        isActive = true;

        // Clear history
        historyStack.Clear();

        // Reset time for rewind
        frameNumberOfLastDeactivation = 0;
    }

    // Spawn
    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
        // Take instance from pool
        GameObject instance = ObjectPoolManager.GetFromPool(prefab);

        // Update position and rotation
        instance.transform.position = position;
        instance.transform.rotation = rotation;

        // Revive CustomPhysics
        CustomPhysics customPhysics = instance.GetComponent<CustomPhysics>();
        if (customPhysics != null) {
            customPhysics.Reset();
        }

        // Revive ScriptHub
        ScriptHub scriptHub = instance.GetComponent<ScriptHub>();
        if (scriptHub != null) {
            // Initialize
            int randomSeed = LocalRNG.Next();
            scriptHub.localRNG = new System.Random(randomSeed);
            // Remembers the pool key so TwoWayUpdate can return the instance to the right pool.
            scriptHub.keyInObjectPool = prefab;
            // Reset must come before ReactivateSelf: it sets isActive to true, and reactivation
            // then re-enables components, renderers and the collider.
            scriptHub.Reset();

            // Revive
            scriptHub.ReactivateSelf();
        }

        // Count
        if (instance.GetComponent<CommonEnemyBulletBehavior>() != null) {
            ++EnemyBulletCount;
        }

        // Return
        return instance;
    }
    public GameObject Spawn(GameObject prefab, Vector3 position) {
        return Spawn(prefab, position, Quaternion.identity);
    }
    public GameObject Spawn(GameObject prefab) {
        return Spawn(prefab, transform.position, Quaternion.identity);
    }

    // On pause : disable components that should be temporarily stopped
    public void OnPause() {
        // Rebuilt on each pause. OnUnPause restores only what the latest pause recorded.
        enabledTableBeforePausing = new Dictionary<MonoBehaviour, bool>();
        MonoBehaviour[] components = GetComponents<MonoBehaviour>();

        // Exceptions: PauseManager, UI, AudioManager, ControllerVibrator
        foreach (MonoBehaviour component in components) {
            // These stay running so the pause menu, UI, audio and vibration keep working.
            if (component is PauseManager || component is UnityEngine.UI.MaskableGraphic || component is AudioManager || component is ControllerVibrator) {
                continue;
            }
            enabledTableBeforePausing.Add(component, component.enabled);
            component.enabled = false;
        }
    }
    // Case for rewind
	public void OnPauseAfterRewind (bool canRewindFurther) {
        // canRewindFurther not used
        OnPause();
	}
    // On unpause : enable components that were temporarily stopped
    public void OnUnPause() {
        foreach (KeyValuePair<MonoBehaviour, bool> pair in enabledTableBeforePausing) {
            // Restores each component's previous state rather than enabling all of them.
            pair.Key.enabled = pair.Value;
        }
    }

    // When rewind ban is lifted, clear rewindable informtion from bullets
    void OnTemporaryRewindBanTurnedOff() {
        // A NullReferenceException is logged here, for example when Awake has not yet filled
        // rewindableComponents.
        try {
            foreach (UngenericRewindableMonoBehavior rewindableBehavior in rewindableComponents) {
                rewindableBehavior.ClearHistory();
            }
        } catch (NullReferenceException) {
            Debug.LogError("NullReferenceException on " + gameObject.name);
        }
    }
}
