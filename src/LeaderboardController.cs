/*
 * Shows the ten saved high scores in two columns. When the run was cleared with a score that
 * ranks, it inserts the score under a placeholder name, highlights it in red and waits for a name.
 * ConfirmName overwrites that slot with the typed name, and each update saves to file. Credits
 * reads isWaitingForNameEntry to hold the scene until the name is given.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using UnityEngine.SceneManagement;

public class LeaderboardController : MonoBehaviour {
	public Text Names1to5;
	public Text Scores1to5;
	public Text Names6to10;
	public Text Scores6to10;

	public InputField NameField;
	public Button OKButton;

	private int playerRank;

	public bool isWaitingForNameEntry;

	// Use this for initialization
	void Start() {
		// 10 means unranked. No row index reaches it, so nothing is highlighted and no name entry
		// appears.
		playerRank = 10;
		if (StaticGameSettings.ClearState != StaticGameSettings.ClearStateEnum.DidNotClear) {
			for (int i = 0; i < 10; i++) {
				// Scans from the top, so the player takes the first slot at or below their score,
				// and a tie ranks the player above the stored entry. For example, scores 500, 400
				// and 300 with a player score of 400 give rank 1.
				if (SaveData.Instance.HighScores[i].score <= StaticGameSettings.PlayerScore) {
					playerRank = i;
					UpdateHighScores("???", true);
					break;
				}
			}
		}

		isWaitingForNameEntry = playerRank < 10;

		Refresh();
	}
	
	// Update is called once per frame
	void Update() {

	}

	void UpdateHighScores(string playerName, bool newEntry) {
		// An empty name falls back to the save's default name.
		if (playerName == string.Empty) {
			playerName = SaveData.DefaultName;
		}

		if (newEntry) {
			// Shifts entries below playerRank down by one, dropping the tenth. This happens only
			// on the first insert; ConfirmName rewrites the same slot without shifting.
			for (int i = 9; i > playerRank; i--) {
				SaveData.Instance.HighScores[i] = SaveData.Instance.HighScores[i - 1];
			}
		}

		var entry = new SaveData.HighScoreEntry();
		entry.name = playerName;
		entry.score = StaticGameSettings.PlayerScore;
		entry.difficulty = SaveData.Instance.Difficulty;
		entry.rewind = SaveData.Instance.RewindEnabled;
		SaveData.Instance.HighScores[playerRank] = entry;

		SaveData.SaveToFile();
	}

	void Refresh() {
		NameField.gameObject.SetActive(isWaitingForNameEntry);
		OKButton.gameObject.SetActive(isWaitingForNameEntry);

		// Cloned so that changing the decimal digits leaves the current culture untouched. With
		// zero decimals, "N" gives group separators and no fraction, for example 1234567 as
		// 1,234,567 in an English culture.
		var format = CultureInfo.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
		format.NumberDecimalDigits = 0;

		string names = string.Empty;
		string scores = string.Empty;
		for (int i = 0; i < 5; i++) {
			// Rich-text colour tags wrap the player's line in red in both columns.
			if (i == playerRank) {
				names += "<color=red>";
				scores += "<color=red>";
			}

			names += SaveData.Instance.HighScores[i].name + "\n";
			scores += SaveData.Instance.HighScores[i].score.ToString("N", format) + "\n";

			if (i == playerRank) {
				names += "</color>";
				scores += "</color>";
			}
		}
		Names1to5.text = names;
		Scores1to5.text = scores;

		names = string.Empty;
		scores = string.Empty;
		for (int i = 5; i < 10; i++) {
			if (i == playerRank) {
				names += "<color=red>";
				scores += "<color=red>";
			}

			names += SaveData.Instance.HighScores[i].name + "\n";
			scores += SaveData.Instance.HighScores[i].score.ToString("N", format) + "\n";

			if (i == playerRank) {
				names += "</color>";
				scores += "</color>";
			}
		}
		Names6to10.text = names;
		Scores6to10.text = scores;
	}

	public void ConfirmName() {
		UpdateHighScores(NameField.text, false);
		isWaitingForNameEntry = false;
		Refresh();
	}
}
