/*
 * Drives the title screen from an animator state. On entry it starts a real-time timer, or goes
 * straight to the main menu when told to skip the title. Each update, any key fires the key event
 * and starts the transition; otherwise, once TimeBeforeAttract seconds pass, the attract event
 * fires, once per entry into the state.
 */
using UnityEngine;

public class TitleScreenAnimationBehavior : StateMachineBehaviour {
    // Delegate definition
    public delegate void VoidDelegate();

    /* Events */
    public static event VoidDelegate AttractTimeElapsedEvent;
    public static event VoidDelegate AnyKeyDownAtTitleEvent;

    // Public member variables
    public float TimeBeforeAttract;

    // Private member variables
    float enterTime;
    bool attractEventFired;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Real time since startup is not scaled by Time.timeScale.
        enterTime = Time.realtimeSinceStartup;
        attractEventFired = false;

        // Case for passing to menu immediately on return from credits
        if (StaticGameSettings.SkipTitleScreen) {
            StaticGameSettings.SkipTitleScreen = false;
            // The flag is cleared so that only one entry into the state is skipped.
            animator.SetTrigger("EnterMainMenu");
        }
    } // End of OnStateEnter
	
    public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Key input is checked first, so a press in the same frame stops the attract event.
        if (Input.anyKeyDown) {
            if (AnyKeyDownAtTitleEvent != null) {
                AnyKeyDownAtTitleEvent();
            }
            animator.SetTrigger("EnterTransition");
        } else if (Time.realtimeSinceStartup > enterTime + TimeBeforeAttract 
                    && !attractEventFired) {
            if (AttractTimeElapsedEvent != null) {
                AttractTimeElapsedEvent();
            }
            attractEventFired = true;
        }
    }

}
