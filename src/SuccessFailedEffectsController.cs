/*
 * Plays a success or failure animation whenever a dojo course or a mission ends, by listening to
 * both static end events.
 */
using UnityEngine;

public class SuccessFailedEffectsController : MonoBehaviour {

    public Animator SuccessEffect;
    public Animator FailedEffect;

    /// <summary>
    /// The events are static, so the handler must be removed in OnDestroy, or they would still call
    /// this destroyed object.
    /// </summary>
    void Awake() {
        DojoMasterController.DojoCourseEnd += OnDojoCourseOrMissionEnd;
        CommonMissionBehavior.MissionCompleteEvent += OnDojoCourseOrMissionEnd;
    }

    void OnDestroy() {
        DojoMasterController.DojoCourseEnd -= OnDojoCourseOrMissionEnd;
        CommonMissionBehavior.MissionCompleteEvent -= OnDojoCourseOrMissionEnd;
    }

    /// <summary>
    /// Both events pass one flag, so a single handler covers both.
    /// </summary>
    void OnDojoCourseOrMissionEnd(bool success) {
        if (success) {
            SuccessEffect.Play("successEffect");
        } else {
            FailedEffect.Play("failedEffect");
        }
    }
}
