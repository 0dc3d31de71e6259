using UnityEngine;
using UnityEngine.SceneManagement;

public class AttractModeScript : MonoBehaviour {
	private int waitFrame;

	public int FrameBeforeTitileScreen;

	// Use this for initialization
	void Start() {
		waitFrame = 0;
	}
	
	// Update is called once per frame
	void Update() {
		if (StaticGameSettings.AttractMode) {
			// Uses equality, so the title loads on exactly one frame unless a key is pressed; a
			// negative threshold never triggers on time.
			if (waitFrame == FrameBeforeTitileScreen ||
				Input.anyKeyDown) {
				SceneManager.LoadSceneAsync(StaticGameSettings.SceneNumber_MainMenu);
			}

			waitFrame++;
		}
	}
}
