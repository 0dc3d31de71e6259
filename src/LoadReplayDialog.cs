/*
 * Lists replay files in the replay folder, narrows the list by the name typed so far, and starts
 * the one replay that matches. Refresh rebuilds the names and calls OnFilenameChange with an empty
 * prefix so all of them show. OnFilenameChange keeps the matching names in currentAvailableReplays
 * and enables Play only for a single match. Play checks the file by deserializing it, then hides
 * the panel and passes the path to LoadingCanvasController.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class LoadReplayDialog : MonoBehaviour {

	public InputField FilenameField;
	public Button PlayButton;
	public Text ErrorText;
	public Text AvailableReplaysText;
	public GameObject LoadReplayPanel;
	public LoadingCanvasController LoadingCanvasController;

	private List<string> availableReplays;
	private List<string> currentAvailableReplays;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Refresh(){

		availableReplays = new List<string> ();
		FilenameField.text = string.Empty;
		ErrorText.text = string.Empty;

		string replayFolder = StaticGameSettings.ReplayFolder ();
		string[] filePaths = System.IO.Directory.GetFiles (replayFolder, "*" + StaticGameSettings.ReplayFileExtension);
		foreach (string filePath in filePaths){
			// Strips the folder prefix and then the extension, so names are stored bare and Play
			// can rebuild the path as folder + name + extension.
			string s = filePath.Substring (replayFolder.Length);
			s = s.Remove(s.Length - StaticGameSettings.ReplayFileExtension.Length);
			availableReplays.Add (s);
		}

		// An empty prefix matches every name, so the whole list is shown.
		OnFilenameChange (string.Empty);
	}

	public void OpenReplayFolder(){
		Application.OpenURL ("file://" + StaticGameSettings.ReplayFolder ());
	}

	public void OnFilenameChange(string filename){
		currentAvailableReplays = new List<string> ();
		AvailableReplaysText.text = string.Empty;
		foreach (string s in availableReplays) {
			// Prefix match that ignores case.
			if (s.StartsWith (filename, System.StringComparison.OrdinalIgnoreCase)) {
				currentAvailableReplays.Add (s);
				AvailableReplaysText.text += s + "\n";
			}
		}
		// Zero matches, or a typed name that is also the prefix of another replay's name, leave
		// Play disabled.
		PlayButton.interactable = (currentAvailableReplays.Count == 1);
	}

	public void Play(){
		// Repeats the button rule, so Play does nothing unless exactly one replay matches.
		if (currentAvailableReplays.Count != 1) {
			return;
		}

		string filePath = StaticGameSettings.ReplayFolder () + currentAvailableReplays[0] + StaticGameSettings.ReplayFileExtension;

		try {
			// Reading the file as the game does checks that it holds a replay before the menu is
			// hidden, so a failure leaves the dialog open showing the error.
			System.IO.FileStream stream = System.IO.File.OpenRead (filePath);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new PlayerController.ReplaySerializationBinder();
			try {
				bf.Deserialize(stream);
			} finally {
				stream.Close();
			}

			LoadReplayPanel.SetActive(false);
			LoadingCanvasController.StartLoadingReplay(filePath);

		} catch (System.Exception e){
			// Opening and deserializing errors both end here; the localized format gets the path
			// and the exception message.
			ErrorText.text = string.Format (XMLReader.GetXMLStringInCurrentLanguage("ExceptionWhenOpeningText"),
			                                filePath, e.Message);
		}

	}
}
