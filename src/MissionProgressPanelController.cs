/*
 * Shows the mission progress HUD, with mission text, a progress bar and a time bar, timed in
 * frames taken from ScriptHub.FrameNumber. OnMissionPrepare stores the text, and
 * MissionStartEvent, raised when the intro panel ends, activates the HUD and resets alphas and
 * bars. MissionUpdateEvent then refreshes the text and bars and plays tick sounds, and
 * MissionCompleteEvent records the frame at which the fade-out clock starts. Update fades
 * everything in over 10 frames while active, or waits 60 frames after completion and fades out
 * over 60. Every element stays enabled; visibility is controlled through alpha alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProgressPanelController : MonoBehaviour {


	/// <summary>
	/// Cap for the background images, which are scaled by it while fading.
	/// </summary>
	const float panelMaxAlpha = 100f/255f; //background is semi-transparent

	const int fadeInTime = 10;
	const int waitBeforeFadeOut = 60;
	const int fadeOutTime = 60;

	public Image ProgressPanel;
	public Text MissionText;
	public Image ProgressBar;
	public Image ProgressBarBackground;
	public Text ProgressTitle;
	public Text ProgressText;
	public Image TimeBar;
	public Image TimeBarBackground;
	public Text TimeTitle;
	public Text TimeText;
	
	private ScriptHub hub;
	
	private int activatedFrame;
	private int deactivatedFrame;
	private bool activated;
	
	const int resultTextTargetSize = 72;

	public AudioSource MissionCountdown;
	public AudioSource MissionWarning;
	
	// Use this for initialization
	private void Awake(){
		MissionPanelController.MissionStartEvent += OnMissionStart;
		CommonMissionBehavior.MissionPrepareEvent += OnMissionPrepare;
		CommonMissionBehavior.MissionCompleteEvent += OnMissionComplete;
		CommonMissionBehavior.MissionUpdateEvent += OnMissionUpdate;
	}
	private void OnDestroy(){
		MissionPanelController.MissionStartEvent -= OnMissionStart;
		CommonMissionBehavior.MissionPrepareEvent -= OnMissionPrepare;
		CommonMissionBehavior.MissionCompleteEvent -= OnMissionComplete;
		CommonMissionBehavior.MissionUpdateEvent -= OnMissionUpdate;
	}
	void Start () {
		hub = GetComponent<ScriptHub> ();
		activated = false;
		activatedFrame = 0;
		// Places the last deactivation far enough in the past that no fade is pending: if
		// FrameNumber is 0, framesSince is 120, which after the 60-frame wait is the last fade-out
		// step at alpha 0; later frames change nothing.
		deactivatedFrame = -(waitBeforeFadeOut + fadeOutTime);
		ProgressPanel.enabled = true;
		SetAlpha (ProgressPanel, 0);
		MissionText.enabled = true;
		SetAlpha (MissionText, 0);
		ProgressBar.enabled = true;
		SetAlpha (ProgressBar, 0);
		ProgressBarBackground.enabled = true;
		SetAlpha (ProgressBarBackground, 0);
		ProgressTitle.enabled = true;
		SetAlpha (ProgressTitle, 0);
		ProgressText.enabled = true;
		SetAlpha (ProgressText, 0);
		TimeBar.enabled = true;
		SetAlpha (TimeBar, 0);
		TimeBarBackground.enabled = true;
		SetAlpha (TimeBarBackground, 0);
		TimeTitle.enabled = true;
		SetAlpha (TimeTitle, 0);
		TimeText.enabled = true;
		SetAlpha (TimeText, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (activated) {
			int framesSince = hub.FrameNumber - activatedFrame;
			// Using <= lets the last step reach full alpha: framesSince 0 to 10 gives a = 0, 0.1
			// ... 1. After that, alpha is left where it is.
			if (framesSince <= fadeInTime) {//fade in all elements
				float a = framesSince/(float)fadeInTime;
				SetAlpha(ProgressPanel, a*panelMaxAlpha);
				SetAlpha(MissionText, a);
				SetAlpha(ProgressBar, a);
				SetAlpha(ProgressBarBackground, a*panelMaxAlpha);
				SetAlpha(ProgressTitle, a);
				SetAlpha(ProgressText, a);
				SetAlpha(TimeBar, a);
				SetAlpha(TimeBarBackground, a*panelMaxAlpha);
				SetAlpha(TimeTitle, a);
				SetAlpha(TimeText, a);
			}
		} else {
			int framesSince = hub.FrameNumber - deactivatedFrame;
			// Negative when the frame counter is below the recorded deactivation frame; nothing
			// changes then.
			if (framesSince < 0) {
				return;
			}
			if (framesSince < waitBeforeFadeOut) {//wait before fading out
				return;
			}
			framesSince -= waitBeforeFadeOut;
			// For example, 30 frames into the fade a = 0.5, so texts get 0.5 and backgrounds 0.5 ×
			// 100/255.
			if (framesSince <= fadeOutTime) {//fade whole thing out
				float a = 1-framesSince/(float)fadeOutTime;
				SetAlpha(ProgressPanel, a*panelMaxAlpha);
				SetAlpha(MissionText, a);
				SetAlpha(ProgressBar, a);
				SetAlpha(ProgressBarBackground, a*panelMaxAlpha);
				SetAlpha(ProgressTitle, a);
				SetAlpha(ProgressText, a);
				SetAlpha(TimeBar, a);
				SetAlpha(TimeBarBackground, a*panelMaxAlpha);
				SetAlpha(TimeTitle, a);
				SetAlpha(TimeText, a);
			}
		}
	}
	
	private void OnMissionPrepare(string text){
		MissionText.text = text;
	}
	
	private void OnMissionStart(){
		activated = true;
		activatedFrame = hub.FrameNumber;
		//hide all elements that will be shown when missino starts
		SetAlpha (ProgressPanel, 0);
		SetAlpha (MissionText, 0);
		SetAlpha (ProgressBar, 0);
		SetAlpha (ProgressBarBackground, 0);
		SetAlpha (ProgressTitle, 0);
		SetAlpha (ProgressText, 0);
		SetAlpha (TimeBar, 0);
		SetAlpha (TimeBarBackground, 0);
		SetAlpha (TimeTitle, 0);
		SetAlpha (TimeText, 0);
		// Progress starts empty and time starts full.
		ProgressBar.fillAmount = 0;
		TimeBar.fillAmount = 1;

	}
	private void OnMissionComplete(bool success){
		TimeText.text = "0.00";
		// The fade-out wait counts from this frame, and the display is forced to show no time
		// left.
		deactivatedFrame = hub.FrameNumber;
		activated = false;
		TimeBar.fillAmount = 0f;
	}
	private void OnMissionUpdate(string progressText, float progressValue, int remainingFrames, int totalFrames){


		// Updates that arrive before the intro panel ends or after completion are dropped.
		if (!activated) {
			return;
		}
		ProgressText.text = progressText;
		ProgressBar.fillAmount = progressValue;
		// Converts at 60 frames per second, e.g. 300 remaining frames shows "5.00".
		float seconds = remainingFrames/60f;
		TimeText.text = seconds.ToString("F2");
		TimeBar.fillAmount = remainingFrames/(float)totalFrames;
		// Sounds play only on whole-second frame counts: at 360 frames (6 s) the countdown clip
		// plays, from 300 down to 60 frames (5 s to 1 s) the warning clip plays, and at 0 neither
		// does.
		if (remainingFrames%60==0){
			if (seconds>5){
				MissionCountdown.Play();
			}else if (seconds<=5 && seconds>0){
				MissionWarning.Play();
			}
		}
	}
	
		
	
	private void SetAlpha(MaskableGraphic obj, float alpha){
		Color c = obj.color;
		c.a = alpha;
		obj.color = c;
	}
}
