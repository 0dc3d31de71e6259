/*
 * Fades a set of end-of-level texts in when the level ends, and out when the curtain starts fading
 * out. Start enables the texts but sets their renderer alpha to zero, so they stay invisible until
 * the level-end event.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndLevelPanelController : MonoBehaviour {
	public Text[] Texts;

	public float FadeInTimeInSeconds;

	public float FadeOutTimeInSeconds;

	// Use this for initialization
	void Awake() {
		LevelManager.LevelEndEvent += OnLevelEnd;
		CurtainController.CurtainStartsFadeOutEvent += OnCurtainStartsFadeOut;
	}

	void OnDestroy() {
		LevelManager.LevelEndEvent -= OnLevelEnd;
		CurtainController.CurtainStartsFadeOutEvent -= OnCurtainStartsFadeOut;
	}

	void Start() {
		foreach (var text in Texts) {
			text.enabled = true;
			text.canvasRenderer.SetAlpha(0.0f);
		}
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	void OnLevelEnd() {
		foreach (var text in Texts) {
			// CrossFadeAlpha works on the canvas renderer's alpha, not the Text colour. That is
			// the same alpha Start sets to zero.
			text.CrossFadeAlpha(1.0f, FadeInTimeInSeconds, false);
		}
	}

	void OnCurtainStartsFadeOut() {
		foreach (var text in Texts) {
			text.CrossFadeAlpha(0.0f, FadeOutTimeInSeconds, false);
		}
	}
}
