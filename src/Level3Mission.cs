/*
 * Counts damage dealt to an enemy spawned when the mission starts. Each frame, MaxHP minus
 * CurrentHP is copied into shots, which drives the progress text, the progress fraction and
 * success against a fixed target of 800.
 */
using UnityEngine;

public class Level3Mission : MissionScript {
	private const int targetShots = 800;

	public GameObject MissionEnemyPrefab;
	
	private ScriptHub hub;
	private CommonEnemyBehavior enemy;
	public string ProgressTextKey;
	private string progressTextFormat;
	
	private int shots;

	private void Awake() {
		MissionPanelController.MissionStartEvent += OnMissionStart;
	}

	void OnDestroy() {
		MissionPanelController.MissionStartEvent -= OnMissionStart;
	}

	// Use this for initialization
	void Start () {
		hub = GetComponent<ScriptHub>();
		progressTextFormat = XMLReader.GetXMLStringInCurrentLanguage(ProgressTextKey);
		shots = 0;
		enemy = null;
	}
	
	// Update is called once per frame
	void Update () {
		// Before the mission starts there is no enemy, so progress stays zero. Destroyed Unity
		// objects also compare equal to null, which resets the count.
		if (enemy == null) {
			shots = 0;
			return;
		}
		shots = enemy.MaxHP - enemy.CurrentHP;
	}

	private void OnMissionStart() {
		enemy = hub.Spawn(MissionEnemyPrefab, new Vector3(0, 0, 20)).GetComponent<CommonEnemyBehavior>();
		shots = 0;
	}
	
	public override string GetProgressText() {
		// Placeholder {0} receives shots and {1} receives 800, in whatever order the localized
		// format string uses them.
		return string.Format(progressTextFormat, shots, targetShots);
	}
	
	public override float GetProgressValue() {
		// For example, 200 damage gives 0.25.
		return shots / (float)targetShots;
	}
	
	public override bool HasSucceeded() {
		return shots >= targetShots;
	}
}
