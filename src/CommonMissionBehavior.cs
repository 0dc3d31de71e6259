using UnityEngine;

/// <summary>
/// Base class for mission behaviors.
/// </summary>
public abstract class MissionScript : MonoBehaviour {
    /// <summary>
    /// A delegate for mission failure in the halfway.
    /// </summary>
    public delegate void MissionHalfwayFailDelegate();
    /// <summary>
    /// Triggers when certain action in the mission makes it fail, before the end of the mission.
    /// Example: player getting hit in a mission when the player must not get hit. 
    /// In such case, this action fails the mission before the mission timer ends.
    /// Note that this must not be used for missions where the player has two equal succeed/fail chances.
    /// Example: a mission where the player is picking chests. In such case, picking the wrong one means the player doesn't get any rewards,
    /// but it still must count as failing only when the mission fully completes.
    /// </summary>
    public static event MissionHalfwayFailDelegate MissionHalfwayFailEvent;


    /// <summary>
    /// Use this function to check if the mission succeeded. 
    /// Note: the only time this function gets called is when the mission has ended.
    /// </summary>
    public abstract bool HasSucceeded();


    /// <summary>
    /// Gets the progress text of this mission, if any.
    /// </summary>
    public abstract string GetProgressText();
    /// <summary>
    /// Gets the value of mission progress to display on the bar.
    /// </summary>
    /// <returns>A value between 0.0 and 1.0, inclusive.</returns>
    public abstract float GetProgressValue();


    /// <summary>
    /// Invokes MissionHalfwayFailEvent.
    /// </summary>
    protected void RaiseMissionHalfwaiFailEvent() {
        // The null check is needed because invoking an event with no subscribers would throw.
        if (MissionHalfwayFailEvent != null) {
            MissionHalfwayFailEvent();
        }
    }
}

/// <summary>
/// Contains all of the behaviors that are common for all missions. 
/// The more specific script will change behaviors of this script as required.
/// Use only this script for a common mission script if no special behaviors are required.
/// </summary>
public class CommonMissionBehavior : MonoBehaviour {
    /// <summary>
    /// The mission key to load XML from.
    /// </summary>
    public string MissionTextKey;

    /// <summary>
    /// Time of the mission, in frames.
    /// </summary>
    public int MissionTimeInFrames;

    /// <summary>
    /// Has the mission started?
    /// </summary>
    private bool hasStarted;

    /// <summary>
    /// Has the mission failed halfway?
    /// </summary>
    private bool hasFailedHalfway;

    /// <summary>
    /// The mission script component.
    /// </summary>
    private MissionScript mission;

    /// <summary>
    /// The ScriptHub of this object.
    /// </summary>
    private ScriptHub hub;

    /// <summary>
    /// Remembers the frame number at the beginning of this mission.
    /// This is because the frame number is global and keeps increasing indefinitely,
    /// and the real length of the mission must be relative to the beginning of the mission.
    /// </summary>
    private int frameNumberAtMissionStart;

    /// <summary>
    /// A delegate for UI that handles mission text.
    /// </summary>
    /// <param name="text">The mission text.</param>
    public delegate void MissionPrepareDelegate(string text);

    /// <summary>
    /// A delegate for UI that handles mission remaining time.
    /// </summary>
    /// <param name="progressText">The progress text to display.</param>
    /// <param name="progressValue">The progress value to display.</param>
    /// <param name="remainingFrames">Frames until the mission ends.</param>
    /// <param name="totalFrames">Total frames of the mission.</param>
    public delegate void MissionUpdateDelegate(string progressText, float progressValue, int remainingFrames, int totalFrames);

    /// <summary>
    /// A delegate for UI on mission completion.
    /// </summary>
    /// <param name="success">Did the player succeed at mission?</param>
    public delegate void MissionCompleteDelegate(bool success);

    /// <summary>
    /// Triggers when after the mission text is loaded, to send the text to the UI.
    /// </summary>
    public static event MissionPrepareDelegate MissionPrepareEvent;


    /// <summary>
    /// Triggers every frame while the mission is running, so that the UI can display how much time is left on the mission.
    /// Parameters: progress text, progress value, frames until the mission is final, total frames of the mission.
    /// </summary>
    public static event MissionUpdateDelegate MissionUpdateEvent;


    /// <summary>
    /// Triggers when the mission ends. Useful for the UI to display the end result of the mission.
    /// </summary>
    public static event MissionCompleteDelegate MissionCompleteEvent;


    // Use this for initialization
    void Start() {

        mission = GetComponent<MissionScript>();
        hub = GetComponent<ScriptHub>();

        hasStarted = false;
        hasFailedHalfway = false;
        // int.MaxValue keeps the end-frame sums in Update from being meaningful before the mission
        // starts; Update returns early until then anyway.
        frameNumberAtMissionStart = int.MaxValue;

        if (MissionPrepareEvent != null) {
            MissionPrepareEvent(XMLReader.GetXMLStringInCurrentLanguage(MissionTextKey));
        }

        MissionPanelController.MissionStartEvent += OnMissionStart;
        MissionScript.MissionHalfwayFailEvent += OnMissionHalfwayFail;
        // A player miss or a bomb use counts as a halfway failure for every mission, not only for
        // missions that raise the event themselves.
        PlayerController.PlayerMissEvent += OnMissionHalfwayFail;
        PlayerController.PlayerUseBombEvent += OnMissionHalfwayFail;
    }

    // Update is called once per frame
    void Update() {
        if (!hasStarted) return;

        // Equality is used rather than a range check, so this branch runs on exactly one frame;
        // the mission length must be reached by stepping one frame at a time.
        if (hub.FrameNumber == frameNumberAtMissionStart + MissionTimeInFrames) {
            if (!hasFailedHalfway) {
                if (mission.HasSucceeded()) {
                    if (MissionCompleteEvent != null) {
                        MissionCompleteEvent(true);
                    }
                } else {
                    if (MissionCompleteEvent != null) {
                        MissionCompleteEvent(false);
                    }
                    // Marking failure here makes the reward branch below hand out the smaller
                    // failure chests.
                    hasFailedHalfway = true;
                }
            }

            // rewards
            // medal, life, pow, coin@2, coin@10
            GameObject chestPrefab = StaticPrefabDispenser.ChestPrefab;
            // On success four chests are spawned in a row at x = -7.5, -2.5, 2.5 and 7.5, 5 units
            // apart; on failure two chests sit at the middle positions.
            if (!hasFailedHalfway) {
                GameObject chestOb = hub.Spawn(chestPrefab, new Vector3(-7.5f, 0, 20));
                CommonEnemyBehavior commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.Medal = true;
                

                chestOb = hub.Spawn(chestPrefab, new Vector3(-2.5f, 0, 20));
                commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.Life = true;
                

                chestOb = hub.Spawn(chestPrefab, new Vector3(2.5f, 0, 20));
                commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.PowerUp = true;
                

                chestOb = hub.Spawn(chestPrefab, new Vector3(7.5f, 0, 20));
                commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.LargeCoin = 2;
                commonBehavior.Drops.SmallCoin = 10;
                
            } else {
                GameObject chestOb = hub.Spawn(chestPrefab, new Vector3(-2.5f, 0, 20));
                CommonEnemyBehavior commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.Bomb = true;

                chestOb = hub.Spawn(chestPrefab, new Vector3(2.5f, 0, 20));
                commonBehavior = chestOb.GetComponent<CommonEnemyBehavior>();
                commonBehavior.Drops.PowerUp = true;
            }
        } else if (hub.FrameNumber == frameNumberAtMissionStart + MissionTimeInFrames + 1) { // +1 to allow at least one frame of evaluation in mission script
            hub.DeactivateSelf();
        } else {
            // Rewinding during a mission counts as a failure.
            if (ScriptHub.GameIsRewinding) {
                OnMissionHalfwayFail();
            }

            if (MissionUpdateEvent != null) {
                // Remaining frames = total - elapsed; for example, with 600 total frames and 150
                // elapsed, 450 is reported.
                MissionUpdateEvent(mission.GetProgressText(), mission.GetProgressValue(), MissionTimeInFrames - (hub.FrameNumber - frameNumberAtMissionStart), MissionTimeInFrames);
            }
        }
    }

    private void OnDestroy() {
        MissionPanelController.MissionStartEvent -= OnMissionStart;
        MissionScript.MissionHalfwayFailEvent -= OnMissionHalfwayFail;
        PlayerController.PlayerMissEvent -= OnMissionHalfwayFail;
        PlayerController.PlayerUseBombEvent -= OnMissionHalfwayFail;
    }

    private void OnMissionStart() {
        hasStarted = true;
        frameNumberAtMissionStart = hub.FrameNumber;
        // The handler unsubscribes itself so a later mission start cannot reset the start frame.
        MissionPanelController.MissionStartEvent -= OnMissionStart;
    }

    private void OnMissionHalfwayFail() {
        // Failures before the start or after the end are ignored, and repeated failures report only once.
        if (!hasStarted) return;
        if (hub.FrameNumber >= frameNumberAtMissionStart + MissionTimeInFrames) return;
        if (hasFailedHalfway) return;
        hasFailedHalfway = true;
        if (MissionCompleteEvent != null) {
            MissionCompleteEvent(false);
        }
        // The mission length is cut short so that it ends 5 frames from now; the end branch in
        // Update then spawns the failure chests.
        MissionTimeInFrames = (hub.FrameNumber + 5) - frameNumberAtMissionStart;


        // After the first failure the handler no longer needs these events, so it unsubscribes.
        MissionScript.MissionHalfwayFailEvent -= OnMissionHalfwayFail;
        PlayerController.PlayerMissEvent -= OnMissionHalfwayFail;
        PlayerController.PlayerUseBombEvent -= OnMissionHalfwayFail;
    }
}
