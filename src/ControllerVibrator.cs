using UnityEngine;
using XInputDotNetPure;
using System;

/// <summary>
/// Holds information required to vibrate an XInput-supporting controller.
/// </summary>
public class ControllerVibrator : MonoBehaviour {
    /// <summary>
    /// Is a controller connected?
    /// </summary>
    public static bool ControllerConnected {
        get {
            return controllerConnected;
        }
    }

    /// <summary>
    /// The time in seconds this object began vibrating.
    /// </summary>
    static float vibrateStartTime = 0;

    /// <summary>
    /// The index of the player whose controller to govern vibration.
    /// </summary>
    static PlayerIndex playerIndex;

    /// <summary>
    /// Is a controller vibrating or not?
    /// </summary>
    static bool isVibrating;

    /// <summary>
    /// For how many seconds will this vibrates
    /// </summary>
    static float vibrateTime;


    /// <summary>
    /// True when failed to detect XInput dll.
    /// </summary>
    private static bool stopChecking;


    /// <summary>
    /// True when there is a connected controller.
    /// </summary>
    private static bool controllerConnected;



    /// <summary>
    /// Requests a controller to vibrate in a set time.
    /// </summary>
    /// <param name="vibrateTimeInSec">Length of vibration, in seconds.</param>
    /// <param name="strength">Vibration strength, from 0.0 to 1.0.</param>
    public static void Vibrate(float vibrateTimeInSec, float strength = 1f) {
        // Without a connected controller the request is dropped entirely, and no timer is started.
        if (!controllerConnected)
            return;
        if (!SaveData.Instance.VibrateGamepad)
            return;

        // Real time is used so that the stop time in Update is not affected by time scaling.
        vibrateStartTime = Time.realtimeSinceStartup;
        isVibrating = true;
        vibrateTime = vibrateTimeInSec;
        GamePad.SetVibration(playerIndex, strength, strength);
    }


    void Awake() {
        PauseManager.PauseEvent += OnPause;
    }

    void OnDestroy() {
        PauseManager.PauseEvent -= OnPause;
        // A vibration still running when the scene changes is stopped with it.
        if (isVibrating && !stopChecking)
            GamePad.SetVibration(playerIndex, 0f, 0f);
    }

    void OnPause() {
        // Once XInput failed to load, any GamePad call would fail again, so all calls are skipped.
        if (stopChecking) return;
        GamePad.SetVibration(playerIndex, 0, 0f);
    }


    void Start() {
        controllerConnected = false;
        isVibrating = false;
        vibrateStartTime = 0f;
    }

    void Update() {
        if (stopChecking) return;
        // Connection is checked again every frame; the first connected pad of the four XInput
        // slots becomes the one that vibrates.
        controllerConnected = false;
        try {
            for (int i = 0; i < 4; ++i) {
                PlayerIndex testPlayerIndex = (PlayerIndex)i;
                if (GamePad.GetState(testPlayerIndex).IsConnected) {
                    playerIndex = testPlayerIndex;
                    controllerConnected = true;
                    break;
                }
            }
        } catch (DllNotFoundException) {
            Debug.LogError("Failed to load XInput. Controller detection and vibration are now disabled.");
            stopChecking = true;
        }

        // Vibration is stopped by polling; a new Vibrate call during vibration restarts the timer.
        if (isVibrating && Time.realtimeSinceStartup > vibrateStartTime + vibrateTime) {
            GamePad.SetVibration(playerIndex, 0f, 0f);
            isVibrating = false;
        }
    }
}
