/*
 * Runs a multi-phase boss as a two-level state machine: State picks the stage (entering,
 * attacking, transition between phases, leaving), and InnerState steps through ENTER once, UPDATE
 * each frame, then EXIT. ForwardOnlyUpdate advances that machine and applies the damage gathered
 * by the trigger callbacks, while TwoWayUpdate reports HP and drives the hit flash. HP, phase,
 * state and the frame counter are copied into BossHistoryEntry through the two entry methods.
 * Static events report creation, HP changes and defeat, and the bomb-end event clears the bomb-hit
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossHistoryEntry : BaseHistoryEntry {
    public int HP;
    public int phaseNumber;
    public int frameNumberInState;
    public bool shouldFlash;

    public CommonBossBehavior.State state;
    public CommonBossBehavior.InnerState innerState;
}

public class CommonBossBehavior : RewindableMonoBehavior<BossHistoryEntry> {
    public delegate void BossCreatedDelegate(int[] maxHPOfEachPhase);
    public delegate void BossHPChangedDelegate(int currentHP);
    public delegate void BossDefeatedDelegate(int score);

    public static event BossCreatedDelegate BossCreatedEvent;
    public static event BossHPChangedDelegate BossHPChangedEvent;
    public static event BossDefeatedDelegate BossDefeatedEvent;

    public enum State {
        ENTERING,
        ATTACKING,
        TRANSITION,
        LEAVING
    }

    public enum InnerState {
        ENTER,
        UPDATE,
        EXIT
    }

    /// <summary>
    /// HP of each phase in order; Start reads index 0, and the last index is the final phase.
    /// </summary>
    public int[] MaxHPOfEachPhase;
    private int totalHP;
    public int Score;
    /// <summary>
    /// Also the divisor for the HP bar fill during entry, so it must be nonzero while an HP
    /// listener exists.
    /// </summary>
    [Tooltip("Boss takes this many frames to enter the screen.")]
    public int EntranceTime = 120;
    public GameObject Explosion;
    
    /// <summary>
    /// Compared against hub.FrameNumber during ATTACKING/UPDATE; reaching it drops HP to zero and
    /// skips to the last phase.
    /// </summary>
    [Tooltip("Boss will self destruct after this many frames.")]
    public int TimeLimit;

    [Tooltip("If true, when defeated, boss will blow up instead of leave.")]
    public bool ShouldBlowUp;
    [Tooltip("Only used if ShouldBlowUp is enabled.")]
    public GameObject FinalExplosion;
    [Tooltip("If set, shield will be active whenever player's shield is active. At this time the boss will be invincible.")]
    public GameObject Shield;
    
    private int currentHP;
    /// <summary>
    /// Bullets touching the boss since the last forward update; because it is a set, a bullet that
    /// triggers more than once still deals its Damage once.
    /// </summary>
    private HashSet<CommonPlayerBulletBehavior> playerBulletsOnThisFrame;
    private bool isHitByBomb;
    private bool shouldFlash;
    /// <summary>
    /// Damage of the most recently entered bomb, applied on every forward frame while isHitByBomb
    /// stays true.
    /// </summary>
    private int damageFromBombPerFrame;

    private int phaseNumber;
    private State bossState;
    private InnerState bossInnerState;
    /// <summary>
    /// Frames since the current State's ENTER step; ENTER resets it, and the end of every
    /// ForwardOnlyUpdate increments it.
    /// </summary>
    private int FrameNumberInState;

    private int layer_playerBullet;
    private int layer_playerBomb;

    /// <summary>
    /// Parallel lists: originalColors[i] holds renderers[i]'s material colour from Start and is
    /// used to undo the flash.
    /// </summary>
    private List<Renderer> renderers;
    private List<Color> originalColors;

    private ScriptHub hub;
    private CustomPhysics physics;

    private static Color flashColor = new Color(1, 0.8f, 0.8f);

    /// <summary>
    /// Copies exactly the six fields RestoreStateFromEntry reads back; the bullet set, bomb flag
    /// and totalHP are not stored, so a new state field must be added to the entry and to both
    /// methods.
    /// </summary>
    protected override void WriteStateToEntry(BossHistoryEntry entry) {
        entry.HP = this.currentHP;
        entry.phaseNumber = this.phaseNumber;
        entry.frameNumberInState = this.FrameNumberInState;
        entry.shouldFlash = this.shouldFlash;
        entry.state = this.bossState;
        entry.innerState = this.bossInnerState;
    }

    protected override void RestoreStateFromEntry(BossHistoryEntry entry) {
        this.currentHP = entry.HP;
        this.phaseNumber = entry.phaseNumber;
        this.FrameNumberInState = entry.frameNumberInState;
        this.shouldFlash = entry.shouldFlash;
        this.bossState = entry.state;
        this.bossInnerState = entry.innerState;
    }

    public int PhaseNumber {
        get {
            return this.phaseNumber;
        }
    }

    /// <summary>
    /// Frame count within the current attack phase, starting at 0 on its first UPDATE frame, or -1
    /// outside ATTACKING/UPDATE.
    /// </summary>
    public int FrameNumberInPhase {
        get {
            if (this.bossState == State.ATTACKING && this.bossInnerState == InnerState.UPDATE) {
                return this.FrameNumberInState;
            }
            else {
                return -1;
            }
        }
    }
    
    // Initialization
    void Awake() {
        // Subscribed from Awake until OnDestroy, so the bomb flag is also cleared when a bomb ends
        // its life, not only through OnTriggerExit.
        CommonBombBehavior.BombDestroyedEvent += OnBombExit;
    }

    // Use this for initialization
    void Start () {
        // totalHP is summed only when a BossCreatedEvent listener exists; it drives the HP bar
        // fill while entering.
        if (BossCreatedEvent != null) {
            this.totalHP = 0;

            foreach (var hp in this.MaxHPOfEachPhase) {
                this.totalHP += hp;
            }

            BossCreatedEvent.Invoke(this.MaxHPOfEachPhase);
        }

        this.phaseNumber = 0;
        this.FrameNumberInState = 0;
        this.currentHP = this.MaxHPOfEachPhase[0];
        this.playerBulletsOnThisFrame = new HashSet<CommonPlayerBulletBehavior>();
        this.isHitByBomb = false;
        this.shouldFlash = false;
        this.layer_playerBullet = LayerMask.NameToLayer("PlayerBullet");
        this.layer_playerBomb = LayerMask.NameToLayer("PlayerBomb");
        this.hub = GetComponent<ScriptHub>();

        this.renderers = new List<Renderer>();
        this.originalColors = new List<Color>();
        foreach (var renderer in GetComponentsInChildren<Renderer>()) {
            this.renderers.Add(renderer);
            this.originalColors.Add(renderer.material.color);
        }
        this.physics = GetComponent<CustomPhysics>();

        this.bossState = State.ENTERING;
        this.bossInnerState = InnerState.ENTER;
	}

    void OnDestroy() {
        CommonBombBehavior.BombDestroyedEvent -= OnBombExit;
    }
	
	// Update is called once per frame
	protected override void TwoWayUpdate () {
        // Mirrors the player's invincibility every frame; ATTACKING/UPDATE ignores all damage
        // while the shield is active.
        if (this.Shield != null) {
            this.Shield.SetActive(ScriptHub.PlayerShip.GetComponent<PlayerStateMachine>().IsInvincible);
        }

        if (BossHPChangedEvent != null) {
            if (this.bossState == State.ENTERING) {
                // Multiplying before dividing makes the integer bar fill gradually: total 300,
                // EntranceTime 120 and frame 60 give 150, where dividing first would give 0.
                BossHPChangedEvent.Invoke(this.totalHP * this.FrameNumberInState / this.EntranceTime);
            }
            else {
                // Remaining HP is this phase's HP plus every later phase's maximum: phases {100,
                // 200} at phase 0 with 40 left report 240.
                int hpLeft = this.currentHP;

                for (int i = this.phaseNumber + 1; i < this.MaxHPOfEachPhase.Length; i++) {
                    hpLeft += this.MaxHPOfEachPhase[i];
                }

                BossHPChangedEvent.Invoke(hpLeft);
            }
        }
        
        // The tint is applied on frames that are multiples of 10 and undone on frames ending in 5,
        // where shouldFlash is also cleared; a hit flagged on frame 16 tints at 20 and clears at
        // 25.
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

    /// <summary>
    /// Each forward frame runs one InnerState step of the current State and then advances
    /// FrameNumberInState, so a state change made here runs its new step on the next frame.
    /// </summary>
    protected override void ForwardOnlyUpdate() {
        switch (this.bossState) {
            case State.ENTERING:
                switch (this.bossInnerState) {
                    case InnerState.ENTER:
                        this.FrameNumberInState = 0;
                        // Starting velocity -0.001*EntranceTime with acceleration 0.001 reaches
                        // zero after EntranceTime frames, e.g. -0.12 + 120*0.001 = 0 for the
                        // default 120.
                        this.physics.Velocity.Set(0f, 0f, -0.001f * this.EntranceTime);
                        this.physics.Acceleration.Set(0f, 0f, 0.001f);
                        this.bossInnerState = InnerState.UPDATE;

                        break;

                    case InnerState.UPDATE:
                        // ENTER leaves the counter at 1 after its increment, so this fires
                        // EntranceTime frames after ENTER, and motion is zeroed there.
                        if (this.FrameNumberInState == this.EntranceTime) {
                            this.physics.Velocity.Set(0f, 0f, 0f);
                            this.physics.Acceleration.Set(0f, 0f, 0f);
                            this.bossInnerState = InnerState.EXIT;
                        }

                        break;

                    case InnerState.EXIT:
                        this.bossState = State.ATTACKING;
                        this.bossInnerState = InnerState.ENTER;
                        break;

                    default:
                        break;
                }
                break;

            case State.ATTACKING:
                switch (this.bossInnerState) {
                    case InnerState.ENTER:
                        // -1 plus the increment at the end makes the first UPDATE frame read 0
                        // through FrameNumberInPhase.
                        this.FrameNumberInState = -1;
                        this.bossInnerState = InnerState.UPDATE;
                        break;

                    case InnerState.UPDATE:
                        // Forcing the last phase makes the EXIT step treat the boss as defeated
                        // rather than moving to another phase.
                        if (this.hub.FrameNumber >= this.TimeLimit) {
                            this.currentHP = 0;
                            this.phaseNumber = this.MaxHPOfEachPhase.Length - 1;
                        }

                        if (this.Shield == null || !this.Shield.activeSelf) {
                            foreach (var bullet in this.playerBulletsOnThisFrame) {
                                this.currentHP -= bullet.Damage;
                                this.shouldFlash = true;
                            }

                            if (this.isHitByBomb) {
                                this.currentHP -= this.damageFromBombPerFrame;
                                this.shouldFlash = true;
                            }
                        }

                        // Cleared even while shielded, so blocked hits are not applied later.
                        this.playerBulletsOnThisFrame.Clear();

                        // ClearScreen runs once, on the frame HP first reaches zero or below,
                        // because the state then moves to EXIT.
                        if (this.currentHP <= 0) {
                            this.hub.ClearScreen();
                            this.bossInnerState = InnerState.EXIT;
                        }

                        break;

                    case InnerState.EXIT:
                        // Only the last phase ends the fight; earlier phases refill HP from
                        // MaxHPOfEachPhase and go through TRANSITION back to ATTACKING.
                        if (this.phaseNumber == this.MaxHPOfEachPhase.Length - 1) {
                            if (BossDefeatedEvent != null) {
                                BossDefeatedEvent.Invoke(this.Score);
                            }

                            CameraShake.StartShake(30, 1f);
                            ScriptHub.ToggleTemporaryRewindBan(true);
                            this.bossState = State.LEAVING;
                            this.bossInnerState = InnerState.ENTER;
                        }
                        else {
                            this.phaseNumber++;
                            this.currentHP = this.MaxHPOfEachPhase[this.phaseNumber];
                            this.bossState = State.TRANSITION;
                            this.bossInnerState = InnerState.ENTER;
                        }

                        break;

                    default:
                        break;
                }
                break;

            case State.TRANSITION:
                switch (this.bossInnerState) {
                    case InnerState.ENTER:
                        Instantiate(this.Explosion, this.transform.position, Quaternion.identity);
                        this.FrameNumberInState = 0;
                        // 0.3 - 30*0.01 = 0, so velocity reaches zero at frame 30; the second
                        // velocity and acceleration then run until motion is zeroed at frame 210.
                        this.physics.Velocity.Set(0f, 0f, 0.3f);
                        this.physics.Acceleration.Set(0f, 0f, -0.01f);
                        this.bossInnerState = InnerState.UPDATE;

                        break;

                    case InnerState.UPDATE:
                        if (this.FrameNumberInState == 30) {
                            this.physics.Velocity.Set(0f, 0f, -0.049f);
                            this.physics.Acceleration.Set(0f, 0f, 0.0003f);
                        }
                        
                        if (this.FrameNumberInState == 210) {
                            this.physics.Velocity.Set(0f, 0f, 0f);
                            this.physics.Acceleration.Set(0f, 0f, 0f);
                            this.bossInnerState = InnerState.EXIT;
                        }

                        break;

                    case InnerState.EXIT:
                        this.bossState = State.ATTACKING;
                        this.bossInnerState = InnerState.ENTER;
                        break;

                    default:
                        break;
                }
                break;

            case State.LEAVING:
                switch (this.bossInnerState) {
                    case InnerState.ENTER:
                        Instantiate(this.Explosion, this.transform.position, Quaternion.identity);
                        this.FrameNumberInState = 0;
                        
                        if (!this.ShouldBlowUp) {
                            this.physics.Velocity.Set(0f, 0f, 0.05f);
                        }
                        
                        this.bossInnerState = InnerState.UPDATE;

                        break;

                    case InnerState.UPDATE:
                        // A blow-up boss gets no velocity and spawns an explosion every 20 frames
                        // until the final blast at 310; otherwise it drifts at 0.05 with one every
                        // 30 frames until 250.
                        var frameInterval = this.ShouldBlowUp ? 20 : 30;
                        var lastFrame = this.ShouldBlowUp ? 310 : 250;

                        if (this.FrameNumberInState % frameInterval == 0) {
                            // Each explosion is offset randomly by up to 2 units on x and z around
                            // the boss.
                            Instantiate(this.Explosion, this.transform.position + new Vector3(Random.Range(-2f, 2f), 0f, Random.Range(-2f, 2f)), Quaternion.identity);
                        }

                        if (this.FrameNumberInState == lastFrame) {
                            if (this.ShouldBlowUp) {
                                CameraShake.StartShake(60, 2f);
                                ControllerVibrator.Vibrate(1f, 0.8f);
                                Instantiate(this.FinalExplosion, this.transform.position, Quaternion.identity);
                            }

                            this.bossInnerState = InnerState.EXIT;
                        }

                        break;

                    case InnerState.EXIT:
                        this.hub.DeactivateSelf();
                        break;

                    default:
                        break;
                }
                break;

            default:
                break;
        }

        this.FrameNumberInState++;
    }

    private void OnTriggerEnter(Collider other) {
        // Bullets count only while ATTACKING, so hits during entry, transitions or leaving do
        // nothing; bombs are recorded in any state but applied only in ATTACKING/UPDATE.
        if (other.gameObject.layer == this.layer_playerBullet && this.bossState == State.ATTACKING) {
            this.playerBulletsOnThisFrame.Add(other.GetComponent<CommonPlayerBulletBehavior>());
        }
        else if (other.gameObject.layer == this.layer_playerBomb) {
            this.isHitByBomb = true;
            this.damageFromBombPerFrame = other.GetComponent<CommonBombBehavior>().DamagePerFrame;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.layer == this.layer_playerBomb) {
            this.OnBombExit();
        }
    }

    private void OnBombExit() {
        this.isHitByBomb = false;
    }
}
