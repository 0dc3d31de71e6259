/*
 * On the pause manager's game-over event, fades the given UI graphics in over FadeInTime frames by
 * setting their colour alpha. After TimeBeforeGoingToMainMenu more frames it loads the main menu.
 * Timing counts frames, not seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour {
	public UnityEngine.UI.MaskableGraphic[] UI;

	public int FadeInTime;

	public int TimeBeforeGoingToMainMenu;

	private int frameNumber;

	private bool gameIsOver;

	// Use this for initialization
	void Awake () {
		gameIsOver = false;
		PauseManager.GameOverEvent += OnGameOver;
	}

	void OnDestroy() {
		PauseManager.GameOverEvent -= OnGameOver;
	}

	void Start() {
		foreach (var u in UI) {
			SetAlpha(u, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update() {
		if (!gameIsOver) {
			return;
		}

		// For example, FadeInTime 60 sets alpha from 0 to 1 over frames 0 to 60. With a wait of
		// 120, the menu loads at frame 180, and frames 61 to 179 change nothing.
		if (frameNumber <= FadeInTime) {
			foreach (var u in UI) {
				SetAlpha(u, (float) frameNumber / FadeInTime);
			}
		}
		else if (frameNumber >= FadeInTime + TimeBeforeGoingToMainMenu) {
			SceneManager.LoadScene(StaticGameSettings.SceneNumber_MainMenu);
		}

		frameNumber++;
	}

	private void OnGameOver() {
		gameIsOver = true;
		frameNumber = 0;
	}

	private void SetAlpha(UnityEngine.UI.MaskableGraphic obj, float alpha) {
		// Color is a struct, so it is copied, edited and assigned back to take effect.
		Color color = obj.color;
		color.a = alpha;
		obj.color = color;
	}
}
