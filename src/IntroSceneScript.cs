/*
 * Plays the intro graphic groups in turn. Each group fades in, stays, then fades out before the
 * next begins, with the steps chained by timed Invoke calls. After the last group, or on any of
 * several skip inputs, the main menu loads. Start sets every graphic's renderer alpha to zero so
 * each group starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IntroSceneScript : MonoBehaviour {
	[System.Serializable]
	public class GraphicGroup {
		public MaskableGraphic[] Graphics;
	}

	[Tooltip("In seconds.")]
	public float FadeInOutTime;

	[Tooltip("In seconds.")]
	public float StayTime;
	public GraphicGroup[] GraphicGroups;
	private int currentGroup;

	// Use this for initialization
	void Start() {
		foreach (var group in GraphicGroups) {
			foreach (var graphic in group.Graphics) {
				graphic.canvasRenderer.SetAlpha(0);
			}
		}

		currentGroup = 0;
		ShowCurrentGraphic();
	}
	
	void ShowCurrentGraphic() {
		foreach (var graphic in GraphicGroups[currentGroup].Graphics) {
			graphic.CrossFadeAlpha(1.0f, FadeInOutTime, false);
		}

		// The hide step waits for the fade-in plus the stay time. With FadeInOutTime 1 and
		// StayTime 2, the next group appears 4 seconds after this one starts.
		Invoke("HideCurrentGraphic", FadeInOutTime + StayTime);
	}

	void HideCurrentGraphic() {
		foreach (var graphic in GraphicGroups[currentGroup].Graphics) {
			graphic.CrossFadeAlpha(0.0f, FadeInOutTime, false);
		}

		Invoke("NextGroup", FadeInOutTime);
	}

	void NextGroup() {
		currentGroup++;
		if (currentGroup < GraphicGroups.Length) {
			ShowCurrentGraphic();
		}
		else {
			GoToTitle();
		}
	}

	void GoToTitle() {
		// Drops any pending Hide or NextGroup step before the scene changes.
		CancelInvoke();
		SceneManager.LoadScene(StaticGameSettings.SceneNumber_MainMenu);
	}

	void Update() {
		if (Input.GetButtonDown("Pause") ||
			Input.GetMouseButtonDown(0) ||
			Input.GetMouseButtonDown(1) ||
			Input.GetKeyDown(KeyCode.Space) ||
			Input.GetKeyDown(KeyCode.Return) ||
			Input.GetButtonDown("Bomb")) {
			GoToTitle();
		}
	}
}
