using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsEventHandler : MonoBehaviour {
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void OnClickCredit() {
		// Shares the DidNotClear credits path used by the confirm menu.
		StaticGameSettings.ClearState = StaticGameSettings.ClearStateEnum.DidNotClear;
		SceneManager.LoadScene(StaticGameSettings.SceneNumber_Credits);
	}
}
