using UnityEngine;

/// <summary>
/// Determines if an object with sound or particle effect still has ongoing effects.
/// If an object does not have ongoing effects, it will automatically destroy itself.
/// </summary>
public class DestroyEffectsObject : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // The object lives as long as its longest effect: the audio clip length or the longest
        // particle duration.
        float lifetime = 0;
        if (GetComponent<AudioSource>() != null) {
            // This assumes that a present AudioSource has a clip assigned.
            lifetime = GetComponent<AudioSource>().clip.length;
        }

        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particleSystems) {
            if (particle.duration > lifetime) {
                lifetime = particle.duration;
            }
        }

        Destroy(gameObject, lifetime);
    }

    // Update is called once per frame
    void Update () {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles) {
            // This adds to a shared count every frame; the count is not reset here.
            ScriptHub.ParticleCount += particle.particleCount;
        }
    }
    
    void OnDestroy() {
    }
}
