/*
 * Pages through the how-to-play panels, showing only the current page and a row of filled and
 * hollow dots that marks it. Stepping past either end wraps around.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayPanelController : MonoBehaviour {
	public GameObject[] Pages;
	public Text PageText;

	private int currentPage;

	// Use this for initialization
	void Start() {
		currentPage = 0;
		Refresh();
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void ChangePage(int direction) {
		currentPage += direction;
		// Resets to the other end rather than using modulo. For example, with 4 pages, -1 from
		// page 0 gives page 3.
		if (currentPage < 0) {
			currentPage = Pages.Length - 1;
		}
		if (currentPage >= Pages.Length) {
			currentPage = 0;
		}

		Refresh();
	}

	private void Refresh() {
		string text = string.Empty;
		for (int i = 0; i < Pages.Length; i++) {
			if (i == currentPage) {
				// Builds, for example, "○●○○" for page 1 of 4, while activating only that page.
				text += "●";
			}
			else {
				text += "○";
			}

			Pages[i].SetActive(i == currentPage);
		}

		PageText.text = text;
	}
}
