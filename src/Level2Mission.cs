/*
 * Keeps the player inside a circle centred on the world origin once the mission has started. The
 * radius comes from the child sprite's x scale. In every frame where the player ship lies farther
 * out, it raises RaiseMissionHalfwaiFailEvent. The circle blinks during the first 210 frames and
 * is hidden when the mission completes. Progress is always reported as full and success as true.
 */
using UnityEngine;

public class Level2Mission : MissionScript {
	private string progressText = null;
	private SpriteRenderer circle = null;
	private ScriptHub hub = null;

	private float maxDistance;
	private bool missionHasStarted;

	public string ProgressTextKey;

	private void Awake() {
		MissionPanelController.MissionStartEvent += OnMissionStart;
		CommonMissionBehavior.MissionCompleteEvent += OnMissionComplete;
	}

	void OnDestroy() {
		MissionPanelController.MissionStartEvent -= OnMissionStart;
		CommonMissionBehavior.MissionCompleteEvent -= OnMissionComplete;
	}

	// Use this for initialization
	void Start () {
		circle = GetComponentInChildren<SpriteRenderer>();
		// Read once here, so later changes to the sprite's scale do not move the boundary.
		maxDistance = circle.transform.localScale.x;
		missionHasStarted = false;
		hub = GetComponent <ScriptHub>();
		progressText = XMLReader.GetXMLStringInCurrentLanguage(ProgressTextKey);
	}
	
	// Update is called once per frame
	void Update () {
		if (hub.FrameNumber < 210) {
			// Integer division gives 30-frame slots that alternate shown and hidden: frames 0–29
			// shown, 30–59 hidden, and so on. Slot 6 (frames 180–209) is shown, so the circle
			// stays visible after frame 210 until the mission-complete handler hides it.
			if ((hub.FrameNumber / 30) % 2 == 0) {
				circle.enabled = true;
			} else {
				circle.enabled = false;
			}
		}
		if (!missionHasStarted) return;
		// Distance is measured from the world origin, which is the circle's assumed centre.
		float playerDistance = ScriptHub.PlayerShip.transform.position.magnitude;
		if (playerDistance > maxDistance) {
			RaiseMissionHalfwaiFailEvent();
		}
	}

	private void OnMissionStart() {
		missionHasStarted = true;
	}

	private void OnMissionComplete(bool success) {
		circle.enabled = false;
	}

	public override string GetProgressText() {
		return progressText;
	}

	public override float GetProgressValue() {
		return 1.0f;
	}

	public override bool HasSucceeded() {
		return true;
	}

}
