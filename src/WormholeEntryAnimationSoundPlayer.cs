/*
 * Plays sounds chosen by SoundToPlay, a public float that is floored to an index. Each time the
 * index changes to a valid one, that sound plays once. All sounds stop when the entry animation
 * ends.
 */
using UnityEngine;

public class WormholeEntryAnimationSoundPlayer : MonoBehaviour {
	public AudioSource[] Sounds;

	public float SoundToPlay;

	private int lastSoundPlayed;

	// Use this for initialization
	void Awake() {
		EntryAnimationBehavior.EntryAnimationEndEvent += OnEntryAnimationEnd;
	}

	void OnDestroy() {
		EntryAnimationBehavior.EntryAnimationEndEvent -= OnEntryAnimationEnd;
	}

	void Start() {
		lastSoundPlayed = -1;
	}
	
	// Update is called once per frame
	void Update() {
		int toPlay = Mathf.FloorToInt(SoundToPlay);
		// For example, values from 0.0 to 0.9 play Sounds[0] once, and 1.2 then plays Sounds[1].
		// Only the last index is remembered, so going back from 1 to 0 plays Sounds[0] again,
		// while negative or too-large values are skipped.
		if (toPlay >= 0 && toPlay < Sounds.Length && toPlay != lastSoundPlayed) {
			Sounds[toPlay].Play();
			lastSoundPlayed = toPlay;
		}
	}

	void OnEntryAnimationEnd(bool isWormhole) {
		foreach (var sound in Sounds) {
			sound.Stop();
		}
	}
}
