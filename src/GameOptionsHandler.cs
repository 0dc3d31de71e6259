/*
 * Binds the option toggles to fields of the SaveData singleton. Start loads the current values
 * into the toggles, each handler writes its change back at once, and Save writes everything to
 * file. The practice toggle's label is a localised format string filled with the practice level.
 * It is rebuilt whenever the level changes from a button or a left/right navigation event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameOptionsHandler : MonoBehaviour {
	public Text[] ExplanationTexts;
	public Toggle RewindToggle;
	public Toggle HardcoreToggle;
	public Toggle PracticeToggle;

	public string PracticeToggleTextKey;

	// Use this for initialization
	void Start() {
		RewindToggle.isOn = SaveData.Instance.RewindEnabled;
		// Any difficulty other than Hardcore shows as off, and switching the toggle off writes
		// Casual.
		HardcoreToggle.isOn = SaveData.Instance.Difficulty == SaveData.DifficultyLevel.Hardcore;
		PracticeToggle.isOn = SaveData.Instance.PracticeMode;
		UpdatePracticeToggle();

		HideAllExplanations();
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void ToggleRewind(bool isOn) {
		SaveData.Instance.RewindEnabled = isOn;
	}

	public void ToggleHardcore(bool isOn) {
		SaveData.Instance.Difficulty = isOn ? SaveData.DifficultyLevel.Hardcore : SaveData.DifficultyLevel.Casual;
	}

	public void TogglePractice(bool isOn) {
		SaveData.Instance.PracticeMode = isOn;
	}

	public void ChoosePracticeLevel(int direction) {
		// The direction is added as given, for example -1 from a left button, and the label is
		// redrawn.
		SaveData.Instance.PracticeLevel += direction;
		UpdatePracticeToggle();
	}

	public void ChoosePracticeLevel(BaseEventData data) {
		AxisEventData axisData = data as AxisEventData;
		// Only navigation events carry a move direction. Other event data is ignored, and up or
		// down moves leave the level as it is while the label still refreshes.
		if (axisData == null) {
			return;
		}

		switch (axisData.moveDir) {
			case MoveDirection.Left:
				SaveData.Instance.PracticeLevel--;
				break;
			case MoveDirection.Right:
				SaveData.Instance.PracticeLevel++;
				break;
		}
		UpdatePracticeToggle();
	}

	public void UpdatePracticeToggle() {
		// The localised text is used as a composite format with the practice level as argument
		// {0}.
		PracticeToggle.GetComponentInChildren<Text>().text = 
			string.Format(
				XMLReader.GetXMLStringInCurrentLanguage(PracticeToggleTextKey),
				SaveData.Instance.PracticeLevel);
	}

	public void ShowExplanation(int index) {
		// Clears all explanations first, so only one shows at a time. index must lie within
		// ExplanationTexts.
		HideAllExplanations();
		ExplanationTexts[index].enabled = true;
	}

	private void HideAllExplanations() {
		foreach (var text in ExplanationTexts) {
			text.enabled = false;
		}
	}

	public void Save() {
		SaveData.SaveToFile();
	}
}
