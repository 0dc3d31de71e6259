/*
 * Loads a language file and fills a list of UI texts from it, looking each one up by its
 * GameObject's name in the language stored in save data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextInternationalizer : MonoBehaviour {
    public Text[] Texts;
    public TextAsset LanguageFile;

    void Awake() {
        // Awake runs before Start, so the strings are loaded before the first lookup.
        XMLReader.Read(LanguageFile);
    }

    /// <summary>
    /// Stores the choice in save data but does not write it to disk.
    /// </summary>
    public void SetLanguageIndex(int index) {
        SaveData.Instance.LanguageIndex = index;
        SetLanguageText();
    }

	// Use this for initialization
	void Start () {
        SetLanguageText();
	}
	
    void SetLanguageText() {
        foreach (var text in Texts) {
            try {
                text.text = XMLReader.GetXMLStringInCurrentLanguage(text.gameObject.name);
            } catch (System.Collections.Generic.KeyNotFoundException) {
                Debug.LogError("String key not found: " + text.gameObject.name);
            } catch (System.ArgumentOutOfRangeException) {
                Debug.LogError("Non-existant language index: " + SaveData.Instance.LanguageIndex);
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
