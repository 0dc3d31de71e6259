/*
 * Loads a language XML file into one key-to-text dictionary for each "language" element, in
 * document order. A language's index is therefore its position in the file. Lookups use that
 * index, either given directly or taken from the saved language index. Read appends, so a second
 * call adds its languages after those already loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public static class XMLReader {
	private static List<Dictionary<string, string>> languages = new List<Dictionary<string, string>>();

	public static void Read(TextAsset languageFile) {
		XmlDocument xmldoc = new XmlDocument();
		// With no resolver, the document does not fetch external entities or DTDs while loading.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(languageFile.text);
		XmlNodeList langNodes = xmldoc.GetElementsByTagName("language");
		foreach (XmlNode node in langNodes) {
			XmlNodeList children = node.ChildNodes;
			var dict = new Dictionary<string, string>();
			foreach (XmlNode child in children) {
				// Comment nodes are skipped; any other child is stored under its node name with
				// its inner text.
				if (child.Name == "#comment") {
					continue;
				}

				try {
					// On a duplicate key, the first value is kept and a warning is logged.
					dict.Add(child.Name, child.InnerText);
				}
				catch (ArgumentException) {
					Debug.Log("Warning: duplicate keys found in language file: " + child.Name);
				}
			}
			languages.Add(dict);
		}
	}

	public static string GetXMLString(int languageIndex, string key) {
		// An index outside the list or a missing key throws, from the List indexer or the
		// Dictionary indexer.
		return languages[languageIndex][key];
	}

	public static string GetXMLStringInCurrentLanguage(string key) {
		return languages[SaveData.Instance.LanguageIndex][key];
	}
}
