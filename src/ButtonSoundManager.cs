/*
 * Gives UI buttons three public methods that each play one assigned audio source: confirm, cancel
 * or hover.
 */
using UnityEngine;

public class ButtonSoundManager : MonoBehaviour {
	public AudioSource ConfirmAudio;
	public AudioSource CancelAudio;
	public AudioSource HoverAudio;

	void Start () {
	}

	public void PlayConfirmSound() {
		ConfirmAudio.Play();
	}

	public void PlayCancelSound() {
		CancelAudio.Play();
	}

	public void PlayHoverSound() {
		HoverAudio.Play();
	}
}
