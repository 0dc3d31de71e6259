using UnityEngine;
using UnityEngine.UI;

public class IndependentTextInternationalizer : MonoBehaviour {
	/// <summary>
	/// Uses a fixed language index instead of the current language, for example to label each
	/// language in its own script.
	/// </summary>
	public int LanguageID;
	public string Key;
	
	// Use this for initialization
	void Start() {
		var txt = GetComponent<Text>();
		txt.text = XMLReader.GetXMLString(LanguageID, Key);
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
