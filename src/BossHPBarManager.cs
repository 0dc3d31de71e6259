/*
 * Shows a boss HP bar driven by static boss events. On creation it shows the border, sums the HP
 * of all phases and places a divider at each phase boundary. HP changes set the fill as a fraction
 * of that total, and defeat hides the bar. Only the border's active flag goes through rewind
 * history. Start must create the dividers list before the first boss-created event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BossHPBarManager : RewindableMonoBehavior<BossHPBarHistory> {
	public GameObject HPBarBorder;
	public Image HPBar;
	public GameObject HPBarPhaseDividerPrefab;

	private List<GameObject> dividers;

	private int totalHP;

	override protected void WriteStateToEntry(BossHPBarHistory entry) {
		entry.enabled = HPBarBorder.activeSelf;
	}

	override protected void RestoreStateFromEntry(BossHPBarHistory entry) {
		HPBarBorder.SetActive(entry.enabled);
	}

	void OnBossCreated(int[] maxHPOfEachPhase) {
		HPBarBorder.SetActive(true);
		HPBar.fillAmount = 0.0f;

		totalHP = 0;
		foreach (var maxHP in maxHPOfEachPhase) {
			totalHP += maxHP;
		}

		foreach (var divider in dividers) {
			Destroy(divider);
		}
		dividers.Clear();

		int sumHP = 0;
		// Walks from the last phase back to index 1, adding up later phases, so each divider marks
		// where the HP of the later phases ends. Phase 0 needs no divider. For example, phases
		// {100, 50, 50} give a total of 200, with dividers at anchors 0.25 and 0.5.
		for (int i = maxHPOfEachPhase.Length - 1; i > 0; i--) {
			sumHP += maxHPOfEachPhase[i];
			GameObject divider = Instantiate(HPBarPhaseDividerPrefab);
			RectTransform trans = divider.GetComponent<RectTransform>();
			trans.SetParent(HPBar.transform);
			float anchorX = (float) sumHP / totalHP;
			trans.anchorMin = new Vector2(anchorX, 0);
			trans.anchorMax = new Vector2(anchorX, 1);
			trans.anchoredPosition = Vector3.zero;
			// Offsets of -5 and 5 around a single anchor point make the divider 10 units wide,
			// centred on anchorX and stretched over the bar's full height.
			trans.offsetMin = new Vector2(-5, 0);
			trans.offsetMax = new Vector2(5, 0);
			dividers.Add(divider);
		}
	}

	void OnBossHPChanged(int currentHP) {
		// currentHP is divided by the sum of all phases, so it is read as the boss's total
		// remaining HP across phases. For example, 150 of 200 fills 0.75.
		HPBar.fillAmount = (float) currentHP / totalHP;
	}

	void OnBossDefeated(int score) {
		HPBarBorder.SetActive(false);
	}

	void Awake() {
		CommonBossBehavior.BossCreatedEvent += OnBossCreated;
		CommonBossBehavior.BossHPChangedEvent += OnBossHPChanged;
		CommonBossBehavior.BossDefeatedEvent += OnBossDefeated;
	}

	void OnDestroy() {
		CommonBossBehavior.BossCreatedEvent -= OnBossCreated;
		CommonBossBehavior.BossHPChangedEvent -= OnBossHPChanged;
		CommonBossBehavior.BossDefeatedEvent -= OnBossDefeated;
	}

	// Use this for initialization
	void Start () {
		HPBarBorder.SetActive(false);
		HPBar.fillAmount = 0.0f;
		dividers = new List<GameObject>();
	}
	
	override protected void ForwardOnlyUpdate() {
		// Nothing for now
	}

	override protected void TwoWayUpdate() {
		// Nothing for now
	}
}
