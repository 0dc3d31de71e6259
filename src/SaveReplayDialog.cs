using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Offers to save the last recorded run as a replay, then goes on to the main menu. A run that
/// recorded nothing (a replay, attract mode, practice or rewind) goes straight on.
/// </summary>
public class SaveReplayDialog : MonoBehaviour {

	public InputField FilenameField;
	public Button SaveButton;

	// Use this for initialization
	void Start () {
		if (PlayerController.StaticInputRecord.inputRecord == null) {
			ToMainMenu ();
			return;
		}
		OnFilenameChange (FilenameField.text);
	}

	public void OnFilenameChange(string filename){
		SaveButton.interactable = (filename != string.Empty);
	}

	public void Save(){
		string filePath = StaticGameSettings.ReplayFolder () + FilenameField.text + StaticGameSettings.ReplayFileExtension;
		using (FileStream stream = File.Create (filePath)) {
			new BinaryFormatter ().Serialize (stream, PlayerController.StaticInputRecord);
		}
		ToMainMenu ();
	}

	public void ToMainMenu(){
		SceneManager.LoadScene (StaticGameSettings.SceneNumber_MainMenu);
	}
}
