/*
 * Drives a small state machine for normal play, pause, rewind and game over. Outside events move
 * it between Idle and Flowing: the entry animation ending, the level script completing, a dojo
 * course starting or ending, and the player losing all lives. Update reads the pause, rewind,
 * shoot and bomb inputs, and how it treats them depends on the current state. Each transition sets
 * the static ScriptHub.GameIsPaused and GameIsRewinding flags, raises the matching static event,
 * and calls OnPause or OnUnPause on every ScriptHub in ScriptHub.AllScriptHubs, so other scripts
 * can follow either the flags or the calls. Awake subscribes to the outside events and OnDestroy
 * removes them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour {

    public delegate void VoidDelegate();
    /// <summary>
    /// Static events are null when nobody subscribes, so each raise below checks for null first.
    /// </summary>
    public static event VoidDelegate PauseEvent;
    public static event VoidDelegate UnPauseEvent;
    public static event VoidDelegate StartRewindEvent;

    /// <summary>
    /// The argument is true when frames are still left to rewind. It is false when the recording
    /// ran out.
    /// </summary>
    public delegate void PauseAfterRewindDelegate(bool canRewindFurther);
    public static event PauseAfterRewindDelegate PauseAfterRewindEvent;
    public static event VoidDelegate PauseAfterLosingAllLivesEvent;
    public static event VoidDelegate GameOverEvent;

    /// <summary>
    /// Idle ignores all input, because Update's default branch does nothing.
    /// </summary>
    enum RewindAndPauseState {
        Idle,
        Flowing,
        Rewinding,
        Paused,
        PausedAfterRewind,
        PausedAfterLosingAllLives
    }

    public AudioClip GameOverClip;

    private RewindAndPauseState rewindAndPauseState = RewindAndPauseState.Idle;
    private ScriptHub hub;
    private AudioManager audioManager;

    /// <summary>
    /// True before the entry animation ends, after the level script completes, after game over and
    /// after a dojo course ends.
    /// </summary>
    public bool GameIsIdle {
        get {
            return rewindAndPauseState == RewindAndPauseState.Idle;
        }
    }

    /// <summary>
    /// Only leaves Flowing. A pause request while rewinding or in any paused state is ignored,
    /// including the one from losing focus.
    /// </summary>
    private void Pause() {
        if (rewindAndPauseState != RewindAndPauseState.Flowing) {
            return;
        }

        Cursor.visible = true;

        rewindAndPauseState = RewindAndPauseState.Paused;
        ScriptHub.GameIsPaused = true;

        if (PauseEvent != null) {
            PauseEvent();
        }

        foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
            anyHub.OnPause();
        }
    }

    /// <summary>
    /// Public, but only resumes from a plain Paused state. The states paused after a rewind or
    /// after losing all lives have their own exits in Update.
    /// </summary>
    public void UnPause() {
        if (rewindAndPauseState != RewindAndPauseState.Paused) {
            return;
        }

        Cursor.visible = false;

        rewindAndPauseState = RewindAndPauseState.Flowing;
        ScriptHub.GameIsPaused = false;

        if (UnPauseEvent != null) {
            UnPauseEvent();
        }

        foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
            anyHub.OnUnPause();
        }
    }
    
    void Awake () {
        // These static events keep a reference to this instance, so each one must be removed in
        // OnDestroy. Otherwise a destroyed manager would still receive them.
        EntryAnimationBehavior.EntryAnimationEndEvent += OnEntryAnimationEnd;
        LevelScript.LevelScriptCompleteEvent += OnLevelScriptComplete;
        PlayerController.PlayerLostAllLivesEvent += OnPlayerLostAllLives;
        DojoMasterController.DojoCourseStart += OnDojoCourseStart;
        DojoMasterController.DojoCourseEnd += OnDojoCourseEnd;
    }

    void OnDestroy() {
        EntryAnimationBehavior.EntryAnimationEndEvent -= OnEntryAnimationEnd;
        LevelScript.LevelScriptCompleteEvent -= OnLevelScriptComplete;
        PlayerController.PlayerLostAllLivesEvent -= OnPlayerLostAllLives;
        DojoMasterController.DojoCourseStart -= OnDojoCourseStart;
        DojoMasterController.DojoCourseEnd -= OnDojoCourseEnd;
    }

    void Start () {
        // Play starts Idle and only becomes Flowing once a non-wormhole entry animation ends or a
        // dojo course starts.
        rewindAndPauseState = RewindAndPauseState.Idle;
        hub = GetComponent<ScriptHub>();
        audioManager = GetComponent<AudioManager>();
        
        // Clears a pause flag that may be left over from a previous scene, since the flag is
        // static.
        ScriptHub.GameIsPaused = false;
    }
    
    void Update () {
        switch (rewindAndPauseState) {
        default:
            break;

        case RewindAndPauseState.Flowing:
            // When game was flowing.
            if (Input.GetButtonDown("Pause")) {
                // If pause button is pressed, pause game.
                Pause();
            }
            else if (Input.GetButtonDown("Rewind") && ScriptHub.RewindEnabled) {
                // If rewind button is pressed, rewind game.
                rewindAndPauseState = RewindAndPauseState.Rewinding;
                // Rewinding keeps GameIsPaused false and does not call OnPause on the hubs.
                // Rewinding is not treated as a pause.
                ScriptHub.GameIsRewinding = true;

                if (StartRewindEvent != null) {
                    StartRewindEvent();
                }
            }
            break;

        case RewindAndPauseState.Paused:
            // When game was paused.
            if (Input.GetButtonDown("Pause")) {
                // If pause button is pressed, unpause game.
                UnPause();
            }
            
            break;
            
        case RewindAndPauseState.Rewinding:
            // When game was rewinding.
            // Checks if rewind button was released or recording ran out.
            // Either condition will make the state become PausedAfterRewind.
            if (Input.GetButtonUp("Rewind") || hub.NumberOfRewindableFrames == 0) {
                rewindAndPauseState = RewindAndPauseState.PausedAfterRewind;
                ScriptHub.GameIsPaused = true;
                ScriptHub.GameIsRewinding = false;

                if (PauseAfterRewindEvent != null) {
                    // Passes false when the stop came from running out of frames, and true when
                    // the button was released early.
                    PauseAfterRewindEvent(hub.NumberOfRewindableFrames > 0);
                }

                foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
                    anyHub.OnPause();
                }
            }

            break;

        case RewindAndPauseState.PausedAfterRewind:
            // Pressing Rewind again continues only if frames remain. Otherwise only Shoot can
            // leave this state.
            if (Input.GetButtonDown("Rewind") && hub.NumberOfRewindableFrames > 0) {
                // If rewind button is pressed down, resume rewinding.
                rewindAndPauseState = RewindAndPauseState.Rewinding;
                ScriptHub.GameIsPaused = false;
                ScriptHub.GameIsRewinding = true;

                if (UnPauseEvent != null) {
                    UnPauseEvent();
                }

                foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
                    anyHub.OnUnPause();
                }
            }
            else if (Input.GetAxisRaw("Shoot") > 0) {
                // If shoot button is pressed down, resume flowing.
                rewindAndPauseState = RewindAndPauseState.Flowing;
                ScriptHub.GameIsPaused = false;
                ScriptHub.GameIsRewinding = false;

                if (UnPauseEvent != null) {
                    UnPauseEvent();
                }

                foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
                    anyHub.OnUnPause();
                }
            }

            break;

        case RewindAndPauseState.PausedAfterLosingAllLives:
            // Same rewind exit as after a rewind, but here the other choice is giving up with Bomb
            // instead of playing on.
            if (Input.GetButtonDown("Rewind") && hub.NumberOfRewindableFrames > 0) {
                // When game can rewind, and rewind button is pressed, resume rewinding.
                rewindAndPauseState = RewindAndPauseState.Rewinding;
                ScriptHub.GameIsPaused = false;
                ScriptHub.GameIsRewinding = true;

                if (UnPauseEvent != null) {
                    UnPauseEvent();
                }

                foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
                    anyHub.OnUnPause();
                }
            }
            else if (Input.GetButtonDown("Bomb")) {
                // When bomb button is pressed, start game over procedure.
                rewindAndPauseState = RewindAndPauseState.Idle;
                // Here the clip plays before GameOverEvent is raised. In OnPlayerLostAllLives the
                // event is raised first.
                audioManager.PlayWithoutLoop(GameOverClip);

                if (GameOverEvent != null) {
                    GameOverEvent();
                }
            }
            break;
        }
    }

    /// <summary>
    /// Losing focus pauses only from Flowing, but it mutes the audio listener in every state.
    /// Regaining focus unmutes the audio while the game stays Paused until Pause is pressed.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        if (!focus) {
            Pause();
        }

        AudioListener.pause = !focus;
    }

    private void OnEntryAnimationEnd(bool isWormholeEntryAnimation) {
        // Wormhole entry animations leave the state unchanged.
        if (!isWormholeEntryAnimation) {
            rewindAndPauseState = RewindAndPauseState.Flowing;
        }
    }

    private void OnLevelScriptComplete() {
        rewindAndPauseState = RewindAndPauseState.Idle;
    }

    /// <summary>
    /// Without rewind, losing all lives goes straight to game over. With rewind, the game holds in
    /// PausedAfterLosingAllLives until the player presses Rewind or Bomb.
    /// </summary>
    private void OnPlayerLostAllLives() {
        if (!ScriptHub.RewindEnabled) {
            if (GameOverEvent != null) {
                GameOverEvent();
            }

            audioManager.PlayWithoutLoop(GameOverClip);

            rewindAndPauseState = RewindAndPauseState.Idle;
        }
        else {
            rewindAndPauseState = RewindAndPauseState.PausedAfterLosingAllLives;
            ScriptHub.GameIsPaused = true;

            if (PauseAfterLosingAllLivesEvent != null) {
                PauseAfterLosingAllLivesEvent();
            }

            foreach (ScriptHub anyHub in ScriptHub.AllScriptHubs) {
                anyHub.OnPause();
            }
        }
    }

    private void OnDojoCourseStart() {
        rewindAndPauseState = RewindAndPauseState.Flowing;
    }

    /// <summary>
    /// The outcome flag does not matter here. Any course end returns to Idle.
    /// </summary>
    private void OnDojoCourseEnd(bool success) {
        rewindAndPauseState = RewindAndPauseState.Idle;
    }
}
