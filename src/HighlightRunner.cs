/*
 * Moves a highlight along its parent's height, completing one run every FramesPerRun frames. It
 * begins at StartPosition, wraps back to the bottom past the top, and runs top to bottom when
 * Reverse is set.
 */
using UnityEngine;

public class HighlightRunner : MonoBehaviour {
	public int FramesPerRun;

	[Tooltip("[0, 1]")]
	public float StartPosition;

	public bool Reverse;

	private RectTransform rect;

	private int frame;

	// Use this for initialization
	void Start() {
		rect = GetComponent<RectTransform>();
		frame = 0;
	}
	
	// Update is called once per frame
	void Update() {
		// For example, FramesPerRun 100, StartPosition 0.6 and frame 50 give 1.1, which wraps to
		// 0.1. Reverse turns that into 0.9.
		float position = (float) frame / FramesPerRun + StartPosition;
		if (position > 1.0f) {
			position--;
		}

		if (Reverse) {
			position = 1 - position;
		}

		rect.anchorMin = new Vector2(0.5f, position);
		rect.anchorMax = new Vector2(0.5f, position);
		// A pivot opposite to the anchor keeps the rect inside the parent at both ends.
		rect.pivot = new Vector2(0.5f, 1 - position);
		frame = (frame + 1) % FramesPerRun;
	}
}
