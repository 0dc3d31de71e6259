using UnityEngine;

public class InternationalizedSprite : MonoBehaviour
{
	public Sprite[] SpritesIndexedByLanguage;

	// No need for Awake() because the SaveData.Instance.LanguageIndex variable
	// is always initialized before the scene is loaded.
	private void Update ()
    {
		GetComponent<UnityEngine.UI.Image>().sprite = SpritesIndexedByLanguage[SaveData.Instance.LanguageIndex];
	}
}
