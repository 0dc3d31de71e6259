using UnityEngine;

public class InstructionSwitcher : MonoBehaviour {
	public GameObject InstructionForKeyboard;

	public GameObject InstructionForController;

	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
		// Re-evaluated every frame so the instructions follow controller hot-plugging.
		InstructionForKeyboard.SetActive(!ControllerVibrator.ControllerConnected);
		InstructionForController.SetActive(ControllerVibrator.ControllerConnected);
	}
}
