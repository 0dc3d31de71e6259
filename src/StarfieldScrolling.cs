/*
 * Rotates three starfield layers and a backdrop about the x axis at angles proportional to the
 * ScriptHub frame count, so they move back when that count falls during rewind.
 */
using UnityEngine;

public class StarfieldScrolling : MonoBehaviour {

    public GameObject starfield1;
    public GameObject starfield2;
    public GameObject starfield3;
    public GameObject cosmos;

    public float velocity;

    // Update is called once per frame
    void Update () {
        // Layers turn at 1, 2, 3 and 0.2 times velocity degrees per frame, giving parallax.
        float frame = gameObject.GetComponent<ScriptHub>().FrameNumber;
        starfield1.transform.eulerAngles = new Vector3(frame * velocity * 1, 0, 0);
        starfield2.transform.eulerAngles = new Vector3(frame * velocity * 2, 0, 0);
        starfield3.transform.eulerAngles = new Vector3(frame * velocity * 3, 0, 0);
        cosmos.transform.eulerAngles = new Vector3(frame * velocity * 0.2f, 0, 0);
    }
}
