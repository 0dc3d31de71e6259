/*
 * Shows and hides the pause menu's panels and hint texts in response to static pause, rewind, miss
 * and respawn events, subscribing in Awake and unsubscribing in OnDestroy. The instruction panel
 * and the four hint texts may be left unassigned, since every use checks them for null, but the
 * background and the four panels are used without checks. The confirm buttons record the action to
 * confirm before showing the confirm panel.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {

	public GameObject PausePanel;
	public GameObject AudioPanel;
	public GameObject ConfirmPanel;
	public GameObject HowToPlayPanel;

	public UnityEngine.UI.Image PauseMenuBG;
	public UnityEngine.UI.Image InstructionPanel;
	public GameObject RewindHintText;
	public GameObject EndGameText;
	public GameObject RewindMoreText;
	public GameObject ContinueText;

	private void Awake(){
		PauseManager.PauseEvent += OnPause;
		PauseManager.PauseAfterRewindEvent += OnPauseAfterRewind;
		PauseManager.PauseAfterLosingAllLivesEvent += OnPauseAfterLosingAllLives;
		PauseManager.UnPauseEvent += OnUnPause;
		PlayerController.PlayerMissEvent += OnPlayerMiss;
		PlayerStateMachine.PlayerRespawnEvent += OnPlayerRespawn;
	}
	private void OnDestroy(){
		PauseManager.PauseEvent -= OnPause;
		PauseManager.PauseAfterRewindEvent -= OnPauseAfterRewind;
		PauseManager.PauseAfterLosingAllLivesEvent -= OnPauseAfterLosingAllLives;
		PauseManager.UnPauseEvent -= OnUnPause;
		PlayerController.PlayerMissEvent -= OnPlayerMiss;
		PlayerStateMachine.PlayerRespawnEvent -= OnPlayerRespawn;
	}
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Hides the rewind-more and continue texts that a pause after a rewind shows.
	/// </summary>
	private void OnPause(){
		PauseMenuBG.enabled = true;
		PausePanel.SetActive (true);
		if (RewindMoreText != null) {
			RewindMoreText.SetActive(false);
		}
		if (ContinueText != null) {
			ContinueText.SetActive(false);
		}
	}

	/// <summary>
	/// This handler turns on neither the pause background nor PausePanel. It shows the instruction
	/// panel with the continue text, adds the rewind-more text only when canRewindFurther is true,
	/// and hides the rewind hint.
	/// </summary>
	private void OnPauseAfterRewind(bool canRewindFurther){
		if (InstructionPanel != null) {
			InstructionPanel.enabled = true;
		}
		if (RewindHintText != null) {
			RewindHintText.SetActive(false);
		}
		if (RewindMoreText != null) {
			RewindMoreText.SetActive(canRewindFurther);
		}
		if (ContinueText != null) {
			ContinueText.SetActive(true);
		}
	}
	
	/// <summary>
	/// The end-game text always shows; the rewind hint shows only when rewinding is enabled.
	/// </summary>
	private void OnPauseAfterLosingAllLives(){
		if (RewindHintText != null) {
			RewindHintText.SetActive (ScriptHub.RewindEnabled);
		}
		if (EndGameText != null) {
			EndGameText.SetActive (true);
		}
	}

	/// <summary>
	/// Hides everything this class can show, including the audio, confirm and how-to-play
	/// subpanels, so the next OnPause starts from the main pause panel.
	/// </summary>
	private void OnUnPause(){
		if (InstructionPanel != null) {
			InstructionPanel.enabled = false;
		}
		if (RewindMoreText != null) {
			RewindMoreText.SetActive(false);
		}
		if (ContinueText != null) {
			ContinueText.SetActive(false);
		}
		if (RewindHintText != null) {
			RewindHintText.SetActive(false);
		}
		if (EndGameText != null) {
			EndGameText.SetActive(false);
		}
		PauseMenuBG.enabled = false;
		PausePanel.SetActive (false);
		AudioPanel.SetActive (false);
		ConfirmPanel.SetActive (false);
		HowToPlayPanel.SetActive(false);
	}

	/// <summary>
	/// The instruction panel and rewind hint follow ScriptHub.RewindEnabled here; OnPlayerRespawn
	/// hides both again.
	/// </summary>
	private void OnPlayerMiss(){
		if (InstructionPanel != null) {
			InstructionPanel.enabled = ScriptHub.RewindEnabled;
		}
		if (RewindHintText != null) {
			RewindHintText.SetActive (ScriptHub.RewindEnabled);
		}
	}

	private void OnPlayerRespawn(){
		if (InstructionPanel != null) {
			InstructionPanel.enabled = false;
		}
		if (RewindHintText != null) {
			RewindHintText.SetActive (false);
		}
	}

	public void SetConfirmFlagToQuit(){
		// Records which action the confirm panel is for, then shows that panel in place of the
		// pause panel.
		ConfirmButtonBehavior.ConfirmFlag = ConfirmButtonBehavior.ActionToConfirm.Quit;
		ConfirmPanel.SetActive (true);
		PausePanel.SetActive (false);
	}

	public void SetConfirmFlagToMainMenu(){
		ConfirmButtonBehavior.ConfirmFlag = ConfirmButtonBehavior.ActionToConfirm.ToMainMenu;
		ConfirmPanel.SetActive (true);
		PausePanel.SetActive (false);
	}

}
