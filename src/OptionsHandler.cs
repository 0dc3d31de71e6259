/*
 * Binds the options menu controls to the current settings. Start copies the saved values and the
 * screen mode into the sliders and toggles, and each handler writes a change straight into
 * SaveData.Instance or Screen.fullScreen. Nothing is written to file until Save is called.
 */
using UnityEngine;

public class OptionsHandler : MonoBehaviour {

	public UnityEngine.UI.Slider MusicSlider;
	public UnityEngine.UI.Slider SfxSlider;
	public UnityEngine.UI.Toggle FullscreenToggle;
	public UnityEngine.UI.Toggle VibrationToggle;

	// Use this for initialization
	void Start () {
		MusicSlider.value = SaveData.Instance.MusicVolume;
		SfxSlider.value = SaveData.Instance.SFXVolume;
		FullscreenToggle.isOn = Screen.fullScreen;
		VibrationToggle.isOn = SaveData.Instance.VibrateGamepad;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AdjustMusicVal(float musicVolume){
		SaveData.Instance.MusicVolume = musicVolume;
	}

	public void AdjustSFXVal(float sfxVolume){
		SaveData.Instance.SFXVolume = sfxVolume;
	}

	public void OnFullscreenToggle(bool isOn){
		// Applied to Screen only; SaveData does not store it.
		Screen.fullScreen = isOn;
	}

	public void OnVibrationToggle(bool isOn){
		SaveData.Instance.VibrateGamepad = isOn;
	}

	public void Save(){
		SaveData.SaveToFile ();
	}
}
