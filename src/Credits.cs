/*
 * Scrolls the credits panel over ScrollTimeInSeconds and picks the ending text and image from the
 * stored clear state. It loads the replay-save scene one second after the scroll ends, or when
 * Pause is pressed. It waits instead while the leaderboard still expects a name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour {
	public Text NormalEndingText;
	public Text TrueEndingText;
	public Image Image;
	public Sprite NormalEndingSprite;
	public Sprite TrueEndingSprite;

	private RectTransform rect;

	public float ScrollTimeInSeconds;

	private float elapsedTime;

	public LeaderboardController Leaderboard;

	// Use this for initialization
	void Start() {
		switch (StaticGameSettings.ClearState) {
			case StaticGameSettings.ClearStateEnum.DidNotClear:
				NormalEndingText.enabled = false;
				TrueEndingText.enabled = false;
				Image.sprite = NormalEndingSprite;
				break;
			case StaticGameSettings.ClearStateEnum.NormalEnding:
				NormalEndingText.enabled = true;
				TrueEndingText.enabled = false;
				Image.sprite = NormalEndingSprite;
				break;
			case StaticGameSettings.ClearStateEnum.TrueEnding:
				NormalEndingText.enabled = false;
				TrueEndingText.enabled = true;
				Image.sprite = TrueEndingSprite;
				break;
		}

		elapsedTime = 0;
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update() {
		elapsedTime += Time.deltaTime;

		// progress grows from 0 past 1. At 0, the anchor y is 0 and the pivot y is 1, so the
		// panel's top sits at the parent's bottom. At 1, the anchor is 1 and the pivot is 0, so
		// its bottom sits at the parent's top. The panel therefore passes fully through the view.
		float progress = elapsedTime / ScrollTimeInSeconds;

		rect.anchorMin = new Vector2(0, progress);
		rect.anchorMax = new Vector2(1, progress);
		rect.pivot = new Vector2(0.5f, 1 - progress);

		if (elapsedTime > ScrollTimeInSeconds + 1 ||
			Input.GetButtonDown("Pause")) {
			// Returning here retries every frame, so the scene changes on the first frame after
			// the name is confirmed once the time has passed. If the exit came from Pause instead,
			// it must be pressed again.
			if (Leaderboard.isWaitingForNameEntry) {
				return;
			}

			SceneManager.LoadScene(StaticGameSettings.SceneNumber_SaveReplay);
		}
	}
}
