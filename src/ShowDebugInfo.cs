/*
 * Toggles an on-screen debug readout with Shift+D, writing frame rate and bullet and particle
 * counts into the attached Text each frame.
 */
using UnityEngine;
using XInputDotNetPure;
using UnityEngine.UI;

public class ShowDebugInfo : MonoBehaviour {

    public bool Show;
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.D)) {
            Show = !Show;
        }

        if (Show) {
            // Estimated from the last frame's duration; 0.02 s gives 50.
            float fps = 1f / Time.deltaTime;
            text.text = fps + " FPS\n" + ScriptHub.EnemyBulletCount + " bullets\n" + ScriptHub.ParticleCount + " particles"; // debug hud
        } else {
            text.text = string.Empty;
        }
        
        // Cleared every frame, even when hidden.
        ScriptHub.ParticleCount = 0;
    }
}
