/*
 * Runs the player ship once per frame. It takes input from the devices or from a replay,
 * optionally records it, moves and clamps the ship, fires bullets according to the power level,
 * drops bombs and turns collisions into misses. Awake picks Record, Replay or Noop from the scene
 * and settings. Record stores one InputFrame per frame in a per-level list that OnLevelStart adds.
 * OnDestroy publishes the finished record through StaticInputRecord. Replay reads InputFrames back
 * by level and hub.FrameNumber. OnTriggerEnter only sets a hit flag and gathers items; the next
 * Update acts on them and clears them. PlayerStateMachine's flags control invincibility, control
 * and bomb use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// One frame of input. The move vector is either zero or a unit vector along one of eight
    /// directions.
    /// </summary>
    [Serializable]
    public struct InputFrame {
        public float moveX;
        public float moveY;
        public bool slow;
        public bool fire;
        public bool bomb;
    }

    /// <summary>
    /// Everything needed to reproduce a run. There is one inner list per level number, and inside
    /// it frame i sits at index i.
    /// </summary>
    [Serializable]
    public struct InputRecord {
        public int rngSeed;
        public int difficulty;
        public List<List<InputFrame>> inputRecord;
    }


    public delegate void VoidDelegate();
    public static event VoidDelegate PlayerMissEvent;
    public static event VoidDelegate PlayerUseBombEvent;
    public static event VoidDelegate PlayerLostAllLivesEvent;

    public delegate void PlayerGetItemDelegate(ItemType type);
    public static event PlayerGetItemDelegate PlayerGetItemEvent;



    /// <summary>
    /// Noop neither records nor replays. The ship is driven by live input only.
    /// </summary>
    public enum RecordModeEnum { Record = 0, Replay = 1, Noop = 2 }
    private RecordModeEnum recordMode;
    /// <summary>
    /// Static so the record outlives the controller. After a run that was not recording, its list
    /// is set to null.
    /// </summary>
    private static InputRecord staticInputRecord;
    public RecordModeEnum RecordMode {
        get {
            return recordMode;
        }
    }
    public static InputRecord StaticInputRecord {
        get {
            return staticInputRecord;
        }
    }

    private InputRecord inputRecord;
    public TextAsset AttractModeReplay;
    /// <summary>
    /// Index into inputRecord.inputRecord. It changes only through OnLevelStart, or is reset in
    /// Awake for replays.
    /// </summary>
    private int levelNumber;

    private Animator shipAnim;

    public float Speed;
    public float SlowSpeed;
    public float Tilt;
    public GameObject PlayerBulletPrefab;
    public GameObject PlayerFeverBulletPrefab;
    public GameObject PlayerBombPrefab;
    public GameObject ExplosionPrefab;
    public Transform ShipTransform;

    public GameObject ShieldObject;

    [Tooltip("Number of frames after getting hit before respawn.")]
    public int RespawnTime;
    [Tooltip("Minimum number of frames between successive bombs.")]
    public int BombCooldownTime;
    [Tooltip("Number of frames in invincibility, after respawning or using a bomb.")]
    public int InvincibleTime;

    /// <summary>
    /// Play-area limits on the x-z plane, taken from the boundary collider's world bounds in Start.
    /// </summary>
    private float xMin, xMax, zMin, zMax;

    private int layer_enemyShip;
    private int layer_enemyBullet;
    private int layer_item;
    private int layer_environment;

    public GameObject SatelliteLeftBottom;
    public GameObject SatelliteRightBottom;
    public GameObject SatelliteLeftTop;
    public GameObject SatelliteRightTop;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private bool wasHitInCurrentFrame;
    /// <summary>
    /// A set, so an item that triggers several times before the next Update raises only one
    /// get-item event.
    /// </summary>
    private HashSet<CommonItemBehavior> collectedItemsOnThisFrame;

    private ScriptHub hub;
    private PlayerStateMachine playerStateMachine;

    public AudioSource ShootingAudio;

    [Tooltip("Optional.")]
    public AudioSource EngineAudio;
    public AudioSource FeverAudio;
    public AudioSource RewindAudio;

    // Only lets the replay data types through deserialization.
    public sealed class ReplaySerializationBinder : SerializationBinder {
        /// <summary>
        /// Only these record, frame and list types may be created while reading a replay.
        /// </summary>
        private static readonly HashSet<Type> allowedTypes = new HashSet<Type> {
            typeof(InputRecord),
            typeof(InputFrame),
            typeof(InputFrame[]),
            typeof(List<InputFrame>),
            typeof(List<InputFrame>[]),
            typeof(List<List<InputFrame>>)
        };

        public override Type BindToType(string assemblyName, string typeName) {
            // The type is resolved from the stream's own assembly and type names. A name that does
            // not resolve, or any type outside the set, throws and aborts Deserialize.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !allowedTypes.Contains(type)) {
                throw new SerializationException("Unexpected type in replay: " + typeName);
            }
            return type;
        }
    }

    /// <summary>
    /// Attract mode reads the replay bundled in the TextAsset, and otherwise opens the file named
    /// by StaticGameSettings.ReplayToLoad. Only SerializationException is caught. In that case
    /// inputRecord keeps its default value.
    /// </summary>
    private void ReadRecordFromFile() {
        Stream stream = null;
        if (StaticGameSettings.AttractMode) {
            stream = new MemoryStream(AttractModeReplay.bytes);
        }
        else {
            stream = new FileStream(StaticGameSettings.ReplayToLoad, FileMode.Open);
        }

        try {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ReplaySerializationBinder();
            inputRecord = (InputRecord)bf.Deserialize(stream);
        }
        catch (SerializationException se) {
            Debug.LogError("Failed to deserialize. Reason: " + se.Message);
        }
        finally {
            // The stream is closed whether or not deserialization succeeded.
            stream.Close();
        }

        int count = 0;
        inputRecord.inputRecord.ForEach(delegate(List<InputFrame> list) {
            count += list.Count;
        });
    }

    void Awake() {
        // Record is the default for any scene not handled below.
        recordMode = RecordModeEnum.Record;

        // In the game scene the checks run in order, so later settings override earlier ones.
        // Practice mode beats replay, and replay beats a rewind-enabled Noop.
        switch (SceneManager.GetActiveScene().buildIndex) {
        default:
            break;
        case StaticGameSettings.SceneNumber_Game:
            if (SaveData.Instance.RewindEnabled) {
                recordMode = RecordModeEnum.Noop;
            }
            if (StaticGameSettings.AttractMode || StaticGameSettings.IsReplaying) {
                recordMode = RecordModeEnum.Replay;
            }
            if (SaveData.Instance.PracticeMode) {
                recordMode = RecordModeEnum.Noop;
            }
            break;
        case StaticGameSettings.SceneNumber_Dojo:
            recordMode = RecordModeEnum.Noop;
            break;
        }

        if (RecordMode == RecordModeEnum.Record) {
            // Only the outer list is created here. Each level's list is added in OnLevelStart, so
            // a level must start before Update records anything.
            inputRecord.inputRecord = new List<List<InputFrame>>();
        }
        else if (RecordMode == RecordModeEnum.Replay) {
            ReadRecordFromFile();
            // The seed and difficulty from the recording are applied before play, so the run can
            // repeat the recorded one.
            ScriptHub.GlobalSeed = inputRecord.rngSeed;
            SaveData.Instance.Difficulty = inputRecord.difficulty;
            levelNumber = 0;
        }

        LevelManager.LevelStartEvent += OnLevelStart;
        PauseManager.StartRewindEvent += OnStartRewind;
        PlayerDataManager.CoinFeverStartEvent += OnCoinFeverStart;
        PlayerStateMachine.PlayerRespawnEvent += OnPlayerRespawn;
    }

    void Start() {
        // Read in Start because the boundary comes from ScriptHub.PlayerBoundary. Only x and z are
        // kept, since the ship moves on that plane.
        var boundary = ScriptHub.PlayerBoundary.GetComponent<Collider>();
        xMax = boundary.bounds.max.x;
        xMin = boundary.bounds.min.x;
        zMax = boundary.bounds.max.z;
        zMin = boundary.bounds.min.z;

        layer_enemyShip = LayerMask.NameToLayer("EnemyShip");
        layer_enemyBullet = LayerMask.NameToLayer("EnemyBullet");
        layer_item = LayerMask.NameToLayer("Item");
        layer_environment = LayerMask.NameToLayer("Environment");

        startPosition = transform.position;
        startRotation = ShipTransform.localRotation;

        wasHitInCurrentFrame = false;
        collectedItemsOnThisFrame = new HashSet<CommonItemBehavior>();

        shipAnim = GetComponentInChildren<Animator>();

        if (EngineAudio != null) {
            EngineAudio.Play();
        }

        hub = GetComponent<ScriptHub>();
        playerStateMachine = GetComponent<PlayerStateMachine>();

        fixedUpdateCalled = false;
    }

    private bool godMode = false;

    /// <summary>
    /// FixedUpdate sets this and Update checks and clears it. An error is logged for any Update
    /// that ran with no FixedUpdate since the previous one.
    /// </summary>
    private bool fixedUpdateCalled;

    void FixedUpdate() {
        fixedUpdateCalled = true;
    }

    void Update() {
        if (!fixedUpdateCalled) {
            Debug.LogError("FixedUpdate not called on frame " + hub.FrameNumber);
        }
        fixedUpdateCalled = false;

        // Read player ship movement.
        // Axes evaluate to 1, 0, or -1.
        // Also sends out PlayerGetItem events.
        foreach (CommonItemBehavior item in collectedItemsOnThisFrame) {
            PlayerGetItemEvent(item.type);
        }
        collectedItemsOnThisFrame.Clear();

        InputFrame input;

        // Replays frame by frame until the level's recording runs out, then falls back to live
        // input.
        if (RecordMode == RecordModeEnum.Replay && hub.FrameNumber < inputRecord.inputRecord[levelNumber].Count) {
            input = inputRecord.inputRecord[levelNumber][hub.FrameNumber];
        }
        else {
            float xRaw = Input.GetAxisRaw("Horizontal");
            float yRaw = Input.GetAxisRaw("Vertical");
            // Readings within 0.01 on both axes count as no movement.
            if (Mathf.Abs(xRaw) < 0.01f && Mathf.Abs(yRaw) < 0.01f) {
                input.moveX = 0;
                input.moveY = 0;
            }
            else {
                // The player can only move into vertices of a regular octagon.
                float directionAngle = Mathf.Atan2(yRaw, xRaw);
                // Snaps the angle to the nearest multiple of 45°. Input (1, 0.3) gives 0.29 rad,
                // then ×4/π gives 0.37, which rounds to 0, so (1, 0). Input (1, 1) gives π/4, so
                // (0.707, 0.707). Diagonal moves are therefore as fast as straight ones.
                float roundedAngle = Mathf.Round(directionAngle / Mathf.PI * 4) * Mathf.PI / 4;
                input.moveX = Mathf.Cos(roundedAngle);
                input.moveY = Mathf.Sin(roundedAngle);
            }

            input.slow = Input.GetAxisRaw("Slow") > 0;
            input.fire = Input.GetAxisRaw("Shoot") > 0;
            // Bomb uses the press frame only, so holding the button does not fire one bomb per
            // frame.
            input.bomb = Input.GetButtonDown("Bomb");
        }

        if (RecordMode == RecordModeEnum.Record) {
            // The list length must equal the current frame number so that frame i lands at index
            // i, where replay looks it up.
            if (inputRecord.inputRecord[levelNumber].Count != hub.FrameNumber) {
                Debug.LogError("Recording has desynchronized. Record has " + inputRecord.inputRecord[levelNumber].Count + " frames, but next frame is #" + hub.FrameNumber + ".");
            }
            // Recording happens before the rewind check, so frames during a rewind are recorded
            // too.
            inputRecord.inputRecord[levelNumber].Add(input);
        }

        bool invincible = playerStateMachine.IsInvincible;
        ShieldObject.SetActive(invincible);

        if (ScriptHub.GameIsRewinding) {
            // While rewinding there is no movement, firing or miss, and any hit flag set during
            // the rewind is dropped.
            wasHitInCurrentFrame = false;

            return;
        }

        Vector3 movement = new Vector3(input.moveX, 0.0f, input.moveY);
        // Speed is applied per Update, not scaled by deltaTime.
        movement *= input.slow ? SlowSpeed : Speed;
        transform.position += movement;

        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), transform.position.y, Mathf.Clamp(transform.position.z, zMin, zMax));

        // Tilts the ship by the sideways motion. With Speed 0.3 and Tilt 50, moving right gives
        // -15° about z.
        ShipTransform.localRotation = Quaternion.Euler(0, 0, movement.x * -Tilt) * startRotation;

        if (playerStateMachine.IsControllable) {
            SatelliteLeftBottom.GetComponent<SatelliteController>().MovePosition(input.slow);
            SatelliteRightBottom.GetComponent<SatelliteController>().MovePosition(input.slow);
            SatelliteLeftTop.GetComponent<SatelliteController>().MovePosition(input.slow);
            SatelliteRightTop.GetComponent<SatelliteController>().MovePosition(input.slow);
        }

        shipAnim.SetBool("FeverMode", PlayerDataManager.IsInFever || godMode);

        // Holding fire shoots on frames that are multiples of 5 (0, 5, 10, …), counted by the
        // hub's frame number rather than by when fire was pressed.
        if (playerStateMachine.IsControllable && input.fire && hub.FrameNumber % 5 == 0) {
            GameObject bulletPrefab = PlayerDataManager.IsInFever ? PlayerFeverBulletPrefab : PlayerBulletPrefab;
            if (godMode) {
                bulletPrefab = PlayerFeverBulletPrefab;
            }

            ShootingAudio.Play();

            hub.Spawn(bulletPrefab, transform.position + new Vector3(-0.5f, 0.0f, 1.0f), Quaternion.identity);
            hub.Spawn(bulletPrefab, transform.position + new Vector3(0.5f, 0.0f, 1.0f), Quaternion.identity);

            // Power levels add shots cumulatively. Above 0 adds an outer pair, above 1 adds
            // straight shots from the top satellites, above 2 adds diagonal top shots, and above 3
            // and 4 add diagonal bottom shots at two angles.
            if (PlayerDataManager.PlayerPowerLevel > 0) {
                hub.Spawn(bulletPrefab, transform.position + new Vector3(-1.0f, 0.0f, 1.0f), Quaternion.identity);
                hub.Spawn(bulletPrefab, transform.position + new Vector3(+1.0f, 0.0f, 1.0f), Quaternion.identity);
            }
            if (PlayerDataManager.PlayerPowerLevel > 1) {
                if (input.slow) {
                    Vector3 offset = new Vector3(0.0f, 0.0f, 1.0f);
                    SatelliteLeftTop.GetComponent<SatelliteController>().ShootingStraight(offset, bulletPrefab);
                    // The offset vector has x = 0, so mirroring it changes nothing.
                    offset = new Vector3(-offset.x, offset.y, offset.z);
                    SatelliteRightTop.GetComponent<SatelliteController>().ShootingStraight(offset, bulletPrefab);
                }
                else {
                    Vector3 offset = new Vector3(0.0f, 0.0f, 1.0f);
                    SatelliteLeftTop.GetComponent<SatelliteController>().ShootingStraight(offset, bulletPrefab);
                    SatelliteRightTop.GetComponent<SatelliteController>().ShootingStraight(offset, bulletPrefab);
                }
            }
            if (PlayerDataManager.PlayerPowerLevel > 2) {
                // Slow mode narrows the spread. At full speed, 20° plus 90° is 110°, giving an
                // offset of about (-0.34, 0, 0.94), which points forward and to the left. The
                // right satellite then mirrors x.
                float angle = input.slow ? 10.0f : 20.0f;
                angle += 90;
                angle *= Mathf.Deg2Rad;
                Vector3 offset = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
                Vector3 velocity = offset;
                SatelliteLeftTop.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
                velocity.x = -velocity.x;
                offset.x = -offset.x;
                SatelliteRightTop.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
            }
            if (PlayerDataManager.PlayerPowerLevel > 3) {
                float angle = input.slow ? 10.0f : 20.0f;
                angle += 90;
                angle *= Mathf.Deg2Rad;
                Vector3 offset = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
                Vector3 velocity = offset;
                SatelliteLeftBottom.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
                velocity.x = -velocity.x;
                offset.x = -offset.x;
                SatelliteRightBottom.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
            }
            if (PlayerDataManager.PlayerPowerLevel > 4) {
                // These bottom shots are 10° wider than the previous level's: 120° at full speed
                // and 110° when slow.
                float angle = input.slow ? 20.0f : 30.0f;
                angle += 90;
                angle *= Mathf.Deg2Rad;
                Vector3 offset = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
                Vector3 velocity = offset;
                SatelliteLeftBottom.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
                velocity.x = -velocity.x;
                offset.x = -offset.x;
                SatelliteRightBottom.GetComponent<SatelliteController>().ShootingDiagonally(velocity, offset, bulletPrefab);
            }


        }

        // A bomb needs a bomb in stock, a press on this frame and permission from the state
        // machine.
        if (PlayerDataManager.PlayerBombs > 0 && input.bomb && playerStateMachine.IsBombUsable) {
            hub.Spawn(PlayerBombPrefab);

            if (PlayerUseBombEvent != null) {
                PlayerUseBombEvent();
            }
        }

        // Read again after the bomb step, so the hit check below uses the state machine's state
        // after this frame's bomb.
        invincible = playerStateMachine.IsInvincible; // Checked again
        // A hit counts only when not invincible, not rewinding and not in god mode. Otherwise the
        // flag is simply cleared.
        if (wasHitInCurrentFrame && !invincible && !ScriptHub.GameIsRewinding && !godMode) {
            Miss();
        }

        wasHitInCurrentFrame = false;

        // Shift+G toggles god mode, which forces the fever look and fever bullets and ignores
        // hits.
        if (Input.GetKeyDown(KeyCode.G) && Input.GetKey(KeyCode.LeftShift)) {
            godMode = !godMode;
        }
    }

    // Spawns bullet pair moving diagonally toward vel.
    private void ShootDiagonally(Vector3 vel, GameObject prefab) {
        vel.Normalize();
        GameObject bullet;

        // Shoot left.
        bullet = hub.Spawn(prefab, transform.position + new Vector3(-1.5f, 0.0f, 0.0f), Quaternion.identity);
        bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(-vel.x, 0.0f, vel.z);
        bullet.GetComponent<Transform>().rotation = Quaternion.Euler(0.0f, -Mathf.Atan(vel.x / vel.z) * Mathf.Rad2Deg, 0.0f);

        // Shoot right.
        bullet = hub.Spawn(prefab, transform.position + new Vector3(+1.5f, 0.0f, 0.0f), Quaternion.identity);
        bullet.GetComponent<CustomPhysics>().Velocity = new Vector3(vel.x, 0.0f, vel.z);
        bullet.GetComponent<Transform>().rotation = Quaternion.Euler(0.0f, Mathf.Atan(vel.x / vel.z) * Mathf.Rad2Deg, 0.0f);
    }

    void OnTriggerEnter(Collider other) {
        // Enemy bullets, enemy ships and the environment all count as hits. Only the flag is set
        // here; Update decides whether it becomes a miss.
        if (other.gameObject.layer == layer_enemyBullet || other.gameObject.layer == layer_enemyShip || other.gameObject.layer == layer_environment) {
            wasHitInCurrentFrame = true;
        }
        else if (other.gameObject.layer == layer_item) {
            collectedItemsOnThisFrame.Add(other.gameObject.GetComponent<CommonItemBehavior>());
        }
    }

    void OnLevelStart(int levelNumber) {
        // Recording appends one list per level start, so level numbers must arrive as 0, 1, 2… for
        // levelNumber to match its list's index.
        this.levelNumber = levelNumber;

        if (RecordMode == RecordModeEnum.Record) {
            inputRecord.inputRecord.Add(new List<InputFrame>());
        }

        // Clears any hit left over from the previous level.
        wasHitInCurrentFrame = false;
    }

    void OnStartRewind() {
        RewindAudio.Play();
    }

    void OnCoinFeverStart() {
        FeverAudio.Play();
    }

    void OnDestroy() {
        // The seed and difficulty are saved as the scene ends, next to the inputs, and the record
        // is published for later saving or replay.
        if (RecordMode == RecordModeEnum.Record) {
            inputRecord.rngSeed = ScriptHub.GlobalSeed;
            inputRecord.difficulty = SaveData.Instance.Difficulty;
            staticInputRecord = inputRecord;
        }
        else {
            // Clears the list so StaticInputRecord does not keep an earlier run's inputs after a
            // run that did not record.
            staticInputRecord.inputRecord = null;
        }

        LevelManager.LevelStartEvent -= OnLevelStart;
        PauseManager.StartRewindEvent -= OnStartRewind;
        PlayerDataManager.CoinFeverStartEvent -= OnCoinFeverStart;
        PlayerStateMachine.PlayerRespawnEvent -= OnPlayerRespawn;
    }

    /// <summary>
    /// The explosion is instantiated directly rather than through the hub. The ship is deactivated
    /// until OnPlayerRespawn brings it back.
    /// </summary>
    private void Miss() {
        Instantiate(ExplosionPrefab, transform.position, Quaternion.identity);
        hub.DeactivateSelf();

        if (EngineAudio != null) {
            EngineAudio.Stop();
        }

        ControllerVibrator.Vibrate(1.0f, 0.8f);

        if (PlayerMissEvent != null) {
            PlayerMissEvent();
        }
    }

    private void OnPlayerRespawn() {
        // The ship still respawns at 0 lives. Only a negative count, outside a rewind, ends play
        // by raising the lost-all-lives event and leaving the ship inactive.
        if (PlayerDataManager.PlayerLives < 0 && !ScriptHub.GameIsRewinding) {
            if (PlayerLostAllLivesEvent != null) {
                PlayerLostAllLivesEvent();
            }

            return;
        }

        transform.position = startPosition;
        hub.ReactivateSelf();
        // The respawn puts the ship back at its start position and clears the screen after
        // reactivating.
        hub.ClearScreen();

        if (EngineAudio != null) {
            EngineAudio.Play();
        }
    }


}
