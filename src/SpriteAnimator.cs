using UnityEngine;

public class SpriteAnimator : MonoBehaviour {

    // Animation information
    public int FramesPerSprite;
    public Sprite[] Sprites;

    // Render
    private SpriteRenderer spriteRender;

    // Counter and index
    private int frame;
    private int index;

    // Use this for initialization
    void Start() {

        // Initialize counters
        frame = 0;
        index = 0;

        // Initialize render
        spriteRender = GetComponent<SpriteRenderer>();
        spriteRender.sprite = Sprites[0];
    }

        // Update is called once per frame
    void Update() {

        // Check counters
        if (frame % FramesPerSprite == 0) {

            // Next sprite
            spriteRender.sprite = Sprites[index];

            // Update counters
            ++index;
            // Wraps to the first sprite after the last one.
            if (index > Sprites.Length - 1) {
                index = 0;
            }
        }

        // Increment counter
        ++frame;
    }
}
