/*
 * Mirrors the player's fever state onto the HUD every frame: the bar fill from the fever value,
 * the bar colour, which of two labels shows, and which highlight set is active. Nothing is stored
 * here; every value is read fresh from PlayerDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeverBarManager : MonoBehaviour {
    public Image Border;

    public Image FeverBar;

    public Text FeverText;

    public Text FeverTextActivated;

    public Color BarColorNotInFever;

    public Color BarColorInFever;

    public GameObject[] Highlights;

    public GameObject[] HighlightsInFever;

    // Use this for initialization
    void Start() {

    }
	
	// Update is called once per frame
	void Update() {
        // Image.fillAmount is clamped to 0–1, so the fever value is read as a fraction of a full
        // bar.
        FeverBar.fillAmount = PlayerDataManager.FeverValue;

        FeverBar.color = PlayerDataManager.IsInFever ? BarColorInFever : BarColorNotInFever;

        FeverText.enabled = !PlayerDataManager.IsInFever;
        FeverTextActivated.enabled = PlayerDataManager.IsInFever;

        foreach (var go in Highlights) {
            go.SetActive(!PlayerDataManager.IsInFever);
        }

        foreach (var go in HighlightsInFever) {
            go.SetActive(PlayerDataManager.IsInFever);
        }
	}
}
