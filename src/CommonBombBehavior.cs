/*
 * Runs a player bomb through a timeline read from ScriptHub.FrameNumber: thrown, exploding at
 * FramesFromExplosion, then gone after LifeInFrames more frames. At the end it raises
 * BombDestroyedEvent, which enemies and bosses use to clear their bomb-hit flag, and deactivates
 * itself.
 */
using UnityEngine;

public class CommonBombBehavior : MonoBehaviour {
    public delegate void BombDestroyedDelegate();
    public static event BombDestroyedDelegate BombDestroyedEvent;

    public Renderer BombIcon;
    public SphereCollider Collider;
    public AudioSource ThrowSound;
    public AudioSource ExplosionSound;

    public int FramesFromExplosion;
    public int LifeInFrames;

    public int DamagePerFrame;
        
    private ScriptHub hub;
    private CustomPhysics physics;

	// Use this for initialization
	void Start () {
        this.hub = GetComponent<ScriptHub>();
        this.physics = GetComponent<CustomPhysics>();	
	}
	
	// Update is called once per frame
	void Update () {
	    // The thrown look (icon shown, small collider, particles stopped) is reapplied on every
	    // frame before the explosion, not only once.
	    if (this.hub.FrameNumber < this.FramesFromExplosion) {
            this.BombIcon.enabled = true;
            this.Collider.radius = 1f;

            foreach (var system in GetComponentsInChildren<ParticleSystem>()) {
                system.Stop();
            }
        }

        if (this.hub.FrameNumber == 0) {
            this.ThrowSound.Play();
        }
        else if (this.hub.FrameNumber == this.FramesFromExplosion) {
            this.BombIcon.enabled = false;
            // The collider grows to radius 10 to form the blast area, and motion is zeroed so the
            // blast stays in place.
            this.Collider.radius = 10f;
            ControllerVibrator.Vibrate(0.2f, 0.5f);
            
            foreach (var system in GetComponentsInChildren<ParticleSystem>()) {
                system.Play();
            }

            this.physics.Velocity = new Vector3();
            this.physics.Acceleration = new Vector3();
            this.ExplosionSound.Play();

            CameraShake.StartShake(60, 2f);
        }
        else if (this.hub.FrameNumber == this.FramesFromExplosion + this.LifeInFrames) {
            if (BombDestroyedEvent != null) {
                BombDestroyedEvent.Invoke();
            }

            this.hub.DeactivateSelf();
        }
	}
}
