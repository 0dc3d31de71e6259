/*
 * Plays background music with a looping section and sets the mixer volumes from saved settings
 * every frame. Play starts a clip at zero along with a coroutine that jumps back to the loop start
 * once playback passes the loop end. PlayWithoutLoop plays once and cancels that coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BgmParameters {
    public AudioClip BGM;
    public float LoopStart;
    public float LoopEnd;
}

public class AudioManager : MonoBehaviour {
    public UnityEngine.Audio.AudioMixer masterMixer;

    private AudioSource audioSource;
    private float loopStart;
    private float loopEnd;

    private Coroutine delayedStopCoroutine;

    // Initialization
    void Awake() {
        this.audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Maps a 0..1 volume v to -80^(1-v) dB: v=1 gives -1, v=0.5 about -8.9, v=0 gives -80;
        // while rewinding, music uses half its volume value.
        this.masterMixer.SetFloat("bgmVol", -Mathf.Pow(80, 1f - SaveData.Instance.MusicVolume * (ScriptHub.GameIsRewinding ? 0.5f : 1f)));
        this.masterMixer.SetFloat("envirVol", -Mathf.Pow(80, 1f - SaveData.Instance.SFXVolume));
        this.masterMixer.SetFloat("sfxVol", -Mathf.Pow(80, 1f - SaveData.Instance.SFXVolume));
    }

    public void PlayWithoutLoop(AudioClip clip) {
        this.audioSource.clip = clip;
        this.audioSource.time = 0;
        this.audioSource.Play();

        if (this.delayedStopCoroutine != null) {
            this.StopCoroutine(this.delayedStopCoroutine);
        }
    }

    public void Play(AudioClip clip, float loopStart, float loopEnd) {
        this.audioSource.clip = clip;
        this.loopStart = loopStart;
        this.loopEnd = loopEnd;

        if (this.delayedStopCoroutine != null) {
            this.StopCoroutine(this.delayedStopCoroutine);
        }

        StartClip(0, this.loopEnd);
    }

    private void StartClip(float timeStart, float timeEnd) {
        this.audioSource.time = timeStart;
        this.audioSource.Play();

        this.delayedStopCoroutine = StartCoroutine(DelaySoundStop(timeEnd));
    }

    private IEnumerator DelaySoundStop(float timeEnd) {
        // Polls once per frame, so playback usually overshoots timeEnd before the jump; the
        // restart adds that overshoot, e.g. loopStart 10, loopEnd 50 and a read of 50.02 resume at
        // 10.02.
        while (this.audioSource.time < timeEnd)
            yield return null;

        // Trying to snap back to the right place in the pattern to avoid a skip in the loop
        StartClip((this.loopStart + (this.audioSource.time - timeEnd)), this.loopEnd);
    }
}
