using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the mission intro on ScriptHub frame counts: title fade, wait, expand, text fade, read
/// pause, fade out, then raises MissionStartEvent.
/// </summary>
public class MissionPanelController : MonoBehaviour {

	public delegate void MissionStartDelegate();
	/// <summary>
	/// Occurs after the mission panel has been shown and faded out.
	/// </summary>
	public static event MissionStartDelegate MissionStartEvent;

	/// <summary>
	/// Heights go to sizeDelta.y, so they are in the panel's rect units.
	/// </summary>
	const float panelStartHeight = 70;
	const float panelEndHeight = 300;
	const float panelMaxAlpha = 100f/255f; //background is semi-transparent
	
	/// <summary>
	/// Phase lengths are in game frames, not seconds; the whole sequence lasts 410 frames.
	/// </summary>
	const int titleFadeInTime = 10;
	const int waitBeforeExpansion = 60;
	const int expandTime = 10;
	const int textFadeInTime = 10;
	const int waitBeforeFadeOut = 300;
	const int fadeOutTime = 20;

	public Image Panel;
	public Text MissionTitle;
	public Text MissionText;
	public Text MissionFailCondition;
	private ScriptHub hub;

	private int activatedFrame;
	private bool activated;

	public AudioSource MissionStart;

	// Use this for initialization
	private void Awake(){
		CommonMissionBehavior.MissionPrepareEvent += OnMissionPrepare;
	}
	private void OnDestroy(){
		CommonMissionBehavior.MissionPrepareEvent -= OnMissionPrepare;
	}
	void Start () {
		hub = GetComponent<ScriptHub> ();
		activated = false;
		activatedFrame = 0;
		Reset ();
	}
	// Update is called once per frame
	void Update () {
		if (!activated) {
			return;
		}
		// Each phase subtracts its length before the next test, so framesSince is relative to the
		// current phase.
		int framesSince = hub.FrameNumber - activatedFrame;
		if (framesSince < titleFadeInTime) {//fade in background and title
			float alpha = (framesSince + 1)/(float)titleFadeInTime;
			SetAlpha(Panel, alpha*panelMaxAlpha);
			SetAlpha(MissionTitle, alpha);
		} else {
			framesSince -= titleFadeInTime;
			if (framesSince < waitBeforeExpansion) { //wait for a bit before starting to expand
				//do nothing
			} else {
				framesSince -= waitBeforeExpansion;
				if (framesSince < expandTime) { //expand the panel
					float t = (framesSince + 1)/(float)expandTime;
					// Linear blend, e.g. at frame 5 of 10 the height is 70*0.5 + 300*0.5 = 185; the
					// last frame reaches 300.
					float height = panelStartHeight*(1-t) + panelEndHeight*t;
					SetHeight(Panel, height);
				} else {
					framesSince -= expandTime;
					if (framesSince < textFadeInTime) { //fade in text
						float alpha = (framesSince + 1)/(float)textFadeInTime;
						SetAlpha(MissionText, alpha);
						SetAlpha(MissionFailCondition, alpha);
					} else {
						framesSince -= textFadeInTime;
						if (framesSince < waitBeforeFadeOut) { //pause momentarily so that the player can read
							//do nothing
						} else {
							framesSince -= waitBeforeFadeOut;
							if (framesSince < fadeOutTime) { //fade whole thing out
								float alpha = 1-framesSince/(float)fadeOutTime;
								SetAlpha(Panel, alpha*panelMaxAlpha);
								SetAlpha(MissionTitle, alpha);
								SetAlpha(MissionText, alpha);
								SetAlpha(MissionFailCondition, alpha);
							} else { //turn the panel off
								// Reset clears activated before the event is raised, so the event
								// fires once per prepare.
								Reset();
								if (MissionStartEvent != null){
									MissionStartEvent();
								}
							}
						}
					}
				} 
			}
		}
	}

	private void Reset(){
		activated = false;
		Panel.enabled = false;
		MissionTitle.enabled = false;
		MissionText.enabled = false;
		MissionFailCondition.enabled = false;
	}
	private void OnMissionPrepare(string text){
		activated = true;
		activatedFrame = hub.FrameNumber;
		Panel.enabled = true;
		SetHeight(Panel, panelStartHeight);
		SetAlpha(Panel, 0);
		MissionTitle.enabled = true;
		SetAlpha(MissionTitle, 0);
		MissionText.enabled = true;
		MissionText.text = text;
		SetAlpha(MissionText, 0);
		MissionFailCondition.enabled = true;
		SetAlpha(MissionFailCondition, 0);
		MissionStart.Play ();
	}

	private void SetAlpha(MaskableGraphic obj, float alpha){
		Color c = obj.color;
		c.a = alpha;
		obj.color = c;
	}

	private void SetHeight(MaskableGraphic obj, float height){
		Vector2 v = obj.rectTransform.sizeDelta;
		obj.rectTransform.sizeDelta = new Vector2 (v.x, height);
	}
}
