/*
 * Each frame, places this UI element beside the "RenderScene" rect, to its right or its left by a
 * set distance. Its height is measured down from the canvas top, taken relative to the render
 * scene's position. Start caches the three lookups that SetPos reads on every Update.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour {
	[Tooltip("Positive for right, negative for left. Actual distance is the absolute value of this value.")]
	public int DistanceFromGameArea;

	public int DistanceFromTop;

	private GameObject renderscene;

	private RectTransform canvasTransform;
	private RectTransform rendersceneTransform;

	// Use this for initialization
	void Start() {
		renderscene = GameObject.Find("RenderScene");
		canvasTransform = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
		rendersceneTransform = renderscene.GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update() {
		SetPos();
	}

	void SetPos() {
		Vector3 rendersceneTransformPosition = rendersceneTransform.localPosition;
		float canvasHeight = canvasTransform.rect.height;
		float rendersceneWidth = rendersceneTransform.rect.width;

		float x = 0.0f;
		// The render scene's y plus half the canvas height gives the top reference. For example, y
		// 0, canvas height 1080 and DistanceFromTop 100 give 440.
		float y = rendersceneTransformPosition.y + canvasHeight / 2 - DistanceFromTop;
		if (DistanceFromGameArea >= 0) {
			// Starts from the render scene's right edge. For example, x 0, width 800 and a
			// distance of 20 give 420.
			x = rendersceneTransformPosition.x + rendersceneWidth / 2 + DistanceFromGameArea;
		}
		else {
			// Starts from the left edge and adds the negative distance. For example, x 0, width
			// 800 and a distance of -20 give -420.
			x = rendersceneTransformPosition.x - rendersceneWidth / 2 + DistanceFromGameArea;
		}

		transform.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0.0f);
	}
}
