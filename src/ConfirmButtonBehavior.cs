/*
 * A static flag records which action a confirmation dialog will carry out: go to credits, return
 * to the main menu, or quit. The SetFlag methods set it before ConfirmEvent acts on it. Being
 * static, it is shared by all instances, lasts across scene loads and starts as Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConfirmButtonBehavior : MonoBehaviour {
	public enum ActionToConfirm {
		ToCredits,
		ToMainMenu,
		Quit
	};

	public static ActionToConfirm ConfirmFlag = ActionToConfirm.Quit;

	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void ConfirmEvent() {
		switch (ConfirmFlag) {
			case ActionToConfirm.ToCredits:
				// Entering credits this way marks the run as not cleared, so the credits scene
				// shows neither ending text.
				StaticGameSettings.ClearState = StaticGameSettings.ClearStateEnum.DidNotClear;
				SceneManager.LoadScene(StaticGameSettings.SceneNumber_Credits);
				break;
			case ActionToConfirm.ToMainMenu:
				// Set before loading so the main menu scene can read it and skip its title screen.
				StaticGameSettings.SkipTitleScreen = true;
				SceneManager.LoadScene(StaticGameSettings.SceneNumber_MainMenu);
				break;
			case ActionToConfirm.Quit:
				Application.Quit();
				break;
		}
	}

	public void SetFlagToCredits() {
		ConfirmFlag = ActionToConfirm.ToCredits;
	}

	public void SetFlagToMainMenu() {
		ConfirmFlag = ActionToConfirm.ToMainMenu;
	}

	public void SetFlagToQuit() {
		ConfirmFlag = ActionToConfirm.Quit;
	}

	public void GoToMainManu() {
		SetFlagToMainMenu();
		ConfirmEvent();
	}
}
