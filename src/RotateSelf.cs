using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public Vector3 RotationPerFrameInDegrees;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Rotation is per frame, not per second, so speed follows frame rate.
        transform.Rotate(RotationPerFrameInDegrees);
	}
}
