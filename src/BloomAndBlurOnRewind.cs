/*
 * Keeps the listed effect components enabled only while the game is rewinding, disabling them at
 * Start and rechecking ScriptHub.GameIsRewinding every frame.
 */
using UnityEngine;

public class BloomAndBlurOnRewind : MonoBehaviour {
    public MonoBehaviour[] EffectComponents;

	// Use this for initialization
	void Start () {
        foreach (MonoBehaviour mb in this.EffectComponents)
            mb.enabled = false;
	}

    void Update() {
        foreach (MonoBehaviour mb in this.EffectComponents)
            mb.enabled = ScriptHub.GameIsRewinding;
    }
}
