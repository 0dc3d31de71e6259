/*
 * Sets the TextMesh text once, at start, from the localized string for Key in the current
 * language.
 */
using UnityEngine;

public class InternationalizedTextMesh : MonoBehaviour
{
	public string Key;

	void Start ()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		textMesh.text = XMLReader.GetXMLStringInCurrentLanguage(Key);
	}

	void Update()
	{
    }
}
