/*
 * Shakes the camera around the position it had at Start; the shake state is static, so any code
 * can call StartShake and every CameraShake instance follows it.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    private Vector3 startPosition;
    private static int framesToShake;
    private static float shakeIntensity;
    private static float deltaShakeIntensity;

	// Use this for initialization
	void Start () {
        this.startPosition = this.transform.position;
        CameraShake.framesToShake = 0;
	}

    public static void StartShake(int numFrames, float initialIntensity) {
        CameraShake.framesToShake = numFrames;
        CameraShake.shakeIntensity = initialIntensity;
        // Intensity falls linearly to zero over numFrames: StartShake(60, 2f) lowers it by about
        // 0.033 per frame.
        CameraShake.deltaShakeIntensity = CameraShake.shakeIntensity / numFrames;
    }
	
	// Update is called once per frame
	void Update () {
        if (CameraShake.framesToShake > 0) {
            this.transform.position = this.startPosition + Random.onUnitSphere * CameraShake.shakeIntensity;

            CameraShake.shakeIntensity -= deltaShakeIntensity;
            CameraShake.framesToShake--;
        }
        else {
            this.transform.position = this.startPosition;
        }
	}
}
