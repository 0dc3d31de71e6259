using UnityEngine;

public class ShowOrHideWithParent : MonoBehaviour {
    private Renderer parentRenderer;
    private Renderer selfRenderer;
	// Use this for initialization
	void Start () {
        parentRenderer = transform.parent.GetComponent<Renderer>();
        selfRenderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the parent's state every frame, so it follows ScriptHub's renderer toggling.
        selfRenderer.enabled = parentRenderer.enabled;
	}
}
