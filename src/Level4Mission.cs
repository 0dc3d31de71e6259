/*
 * Runs a coin-collection mission. After MissionPanelController raises its start event, coins fall
 * from the far edge every few frames, and each SmallCoin the player picks up counts toward 300.
 * Progress text, progress value and success are all read from that count.
 */
using UnityEngine;

public class Level4Mission : MissionScript {
	public string ProgressTextKey;
	
	private const int targetCoins = 300;
	private string progressTextFormat;
	private ScriptHub hub;
	private int coins;
	private bool missionStarted;
	
	private void Awake() {
		// Subscribing in Awake catches the start event even if it is raised before Start runs.
		MissionPanelController.MissionStartEvent += OnMissionStart;
	}
	private void OnDestroy() {
		MissionPanelController.MissionStartEvent -= OnMissionStart;
		PlayerController.PlayerGetItemEvent -= OnPlayerGetItem;
	}
	

	private void Start () {
		hub = GetComponent<ScriptHub>();
		progressTextFormat = XMLReader.GetXMLStringInCurrentLanguage(ProgressTextKey);
		coins = 0;
		missionStarted = false;
	}
	
	private void Update () {
		int interval = SaveData.Instance.Difficulty * 1 + 2;
		if (missionStarted && hub.FrameNumber % interval == 0) {
			GameObject coin = hub.DropItem(ItemType.SmallCoin, 0f);
			// The x position is (random - 0.5) * 20, so a draw of 0.75 puts the coin at x 5.
			coin.transform.position = new Vector3((hub.NextLocalRandomFloat - 0.5f) * 20, 0, 20);
			coin.GetComponent<CustomPhysics>().Velocity.z = -0.1f - hub.NextLocalRandomFloat * 0.2f;
		}
	}
	
	private void OnMissionStart() {
		PlayerController.PlayerGetItemEvent += OnPlayerGetItem;
		missionStarted = true;
	}
	
	private void OnPlayerGetItem(ItemType type) {
		if (type == ItemType.SmallCoin) {
			coins++;
		}
	}
	
	public override string GetProgressText() {
		return string.Format(progressTextFormat, coins, targetCoins);
	}
	
	public override float GetProgressValue() {
		// Multiplying by 1f forces float division, so 150 coins gives 0.5.
		return coins * 1f / targetCoins;
	}
	
	public override bool HasSucceeded() {
		return coins >= targetCoins;
	}
}
