/*
 * Tracks, frame by frame, whether the player is alive, dead or respawning and whether a bomb can
 * be used, and saves both states with their frame counters for rewind. Misses and bomb uses arrive
 * as events and set the new states in ENTER; ForwardOnlyUpdate then zeroes the matching counter,
 * switches to UPDATE and later compares the counter with the inspector frame counts. Other
 * components read IsControllable, IsInvincible and IsBombUsable, and leaving DEAD raises
 * PlayerRespawnEvent.
 */
using UnityEngine;

/// <summary>
/// Snapshot of both state pairs and both frame counters, written and read by the rewind overrides
/// below.
/// </summary>
public class PlayerHistoryEntry : BaseHistoryEntry
{
    public int frameNumerInPlayerState;
    public int frameNumberInBombState;
    public PlayerStateMachine.PlayerState pState;
    public PlayerStateMachine.InnerState pInnerState;
    public PlayerStateMachine.BombState bState;
    public PlayerStateMachine.InnerState bInnerState;
}

public class PlayerStateMachine : RewindableMonoBehavior<PlayerHistoryEntry>
{
    public int RespawnTime;
    public int BombCooldownTime;
    public int InvincibleTime;

    public enum PlayerState
    {
        NORMAL,
        DEAD,
        RESPAWN
    };

    public enum BombState
    {
        USABLE,
        UNUSABLE
    };

    /// <summary>
    /// ENTER marks a state just set by an event or a transition; the next forward update zeroes
    /// that state's counter and moves it to UPDATE.
    /// </summary>
    public enum InnerState
    {
        ENTER,
        UPDATE
    };

    public delegate void VoidDelegate();
    public static event VoidDelegate PlayerRespawnEvent;

    void OnPlayerMiss()
    {
        playerState = PlayerState.DEAD;
        playerInnerState = InnerState.ENTER;
        // A miss also locks the bomb, and the cooldown below cannot unlock it while the player is
        // dead.
        bombState = BombState.UNUSABLE;
        bombInnerState = InnerState.ENTER;
    }

    void Respawn()
    {
        if (PlayerRespawnEvent != null)
        {
            PlayerRespawnEvent();
        }
    }

    void OnPlayerUseBomb()
    {
        // Using a bomb puts the player in RESPAWN, so IsInvincible holds for InvincibleTime
        // frames, and starts the bomb cooldown.
        playerState = PlayerState.RESPAWN;
        playerInnerState = InnerState.ENTER;
        bombState = BombState.UNUSABLE;
        bombInnerState = InnerState.ENTER;
    }

    private int FrameNumberInPlayerState;
    private int FrameNumberInBombState;
    private PlayerState playerState;
    private InnerState playerInnerState;
    private BombState bombState;
    private InnerState bombInnerState;

    protected override void WriteStateToEntry(PlayerHistoryEntry entry)
    {
        entry.frameNumerInPlayerState = FrameNumberInPlayerState;
        entry.frameNumberInBombState = FrameNumberInBombState;
        entry.pState = playerState;
        entry.pInnerState = playerInnerState;
        entry.bState = bombState;
        entry.bInnerState = bombInnerState;
    }

    protected override void RestoreStateFromEntry(PlayerHistoryEntry entry)
    {
        FrameNumberInPlayerState = entry.frameNumerInPlayerState;
        FrameNumberInBombState = entry.frameNumberInBombState;
        playerState = entry.pState;
        playerInnerState = entry.pInnerState;
        bombState = entry.bState;
        bombInnerState = entry.bInnerState;
    }

    public bool IsControllable { get { return playerState != PlayerState.DEAD; } }

    public bool IsInvincible { get { return playerState == PlayerState.RESPAWN; } }

    public bool IsBombUsable { get { return bombState == BombState.USABLE; } }

    void Awake()
    {
        PlayerController.PlayerMissEvent += OnPlayerMiss;
        PlayerController.PlayerUseBombEvent += OnPlayerUseBomb;
    }

    void OnDestroy()
    {
        PlayerController.PlayerMissEvent -= OnPlayerMiss;
        PlayerController.PlayerUseBombEvent -= OnPlayerUseBomb;
    }

	// Use this for initialization
	void Start ()
    {
        Reset();
    }

    override protected void TwoWayUpdate()
    {
     
    }

    override protected void ForwardOnlyUpdate()
    {
        switch (playerState)
        {
            case PlayerState.NORMAL:
                switch (playerInnerState)
                {
                    case InnerState.ENTER:
                        FrameNumberInPlayerState = 0;
                        playerInnerState = InnerState.UPDATE;
                        break;
                    case InnerState.UPDATE:
                        break;
                    default:
                        break;
                }
                break;
            case PlayerState.DEAD:
                switch (playerInnerState)
                {
                    case InnerState.ENTER:
                        FrameNumberInPlayerState = 0;
                        playerInnerState = InnerState.UPDATE;
                        break;
                    case InnerState.UPDATE:
                        // The ENTER frame sets the counter to 0 and the increment at the end makes
                        // it 1, so with RespawnTime 60 this matches on the 60th frame after ENTER.
                        // When PlayerLives is negative the state stays DEAD and the counter moves
                        // past RespawnTime, so this branch runs only once.
                        if (FrameNumberInPlayerState == RespawnTime)
                        {
                            if (PlayerDataManager.PlayerLives >= 0)
                            {
                                playerState = PlayerState.RESPAWN;
                                playerInnerState = InnerState.ENTER;
                            }
                            // Raised whether or not lives remain.
                            Respawn();
                        }
                        break;
                    default:
                        break;
                }
                break;
            case PlayerState.RESPAWN:
                switch (playerInnerState)
                {
                    case InnerState.ENTER:
                        FrameNumberInPlayerState = 0;
                        playerInnerState = InnerState.UPDATE;
                        break;
                    case InnerState.UPDATE:
                        // With InvincibleTime 120, invincibility ends on the 120th frame after the
                        // ENTER frame.
                        if (FrameNumberInPlayerState == InvincibleTime)
                        {
                            playerState = PlayerState.NORMAL;
                            playerInnerState = InnerState.ENTER;
                        }
                        break;
                    default:
                        break;
                }
                break;
        }
        switch(bombState)
        {
            case BombState.USABLE:
                switch (bombInnerState)
                {
                    case InnerState.ENTER:
                        FrameNumberInBombState = 0;
                        bombInnerState = InnerState.UPDATE;
                        break;
                    case InnerState.UPDATE:
                        break;
                    default:
                        break;
                }
                break;
            case BombState.UNUSABLE:
                switch (bombInnerState)
                {
                    case InnerState.ENTER:
                        FrameNumberInBombState = 0;
                        bombInnerState = InnerState.UPDATE;
                        break;
                    case InnerState.UPDATE:
                        // Strictly greater, so with BombCooldownTime 30 the bomb becomes usable on
                        // the 31st frame after ENTER if the player is not dead then; otherwise the
                        // check repeats each frame until both conditions hold.
                        if (FrameNumberInBombState > BombCooldownTime && 
                            playerState != PlayerState.DEAD)
                        {
                            bombState = BombState.USABLE;
                            bombInnerState = InnerState.ENTER;
                        }
                        break;
                    default:
                        break;
                }
                break;
        }
        // Counters advance only in forward updates; while rewinding they change only through
        // RestoreStateFromEntry.
        FrameNumberInPlayerState++;
        FrameNumberInBombState++;
    }

    public void Reset()
    {
        FrameNumberInPlayerState = 0;
        FrameNumberInBombState = 0;
        // Starts already in UPDATE with the counter at 0, so the opening invincibility skips the
        // ENTER step and lasts until the counter reaches InvincibleTime, and the bomb is usable at
        // once.
        playerState = PlayerState.RESPAWN;
        playerInnerState = InnerState.UPDATE;
        bombState = BombState.USABLE;
        bombInnerState = InnerState.UPDATE;
    }
}
