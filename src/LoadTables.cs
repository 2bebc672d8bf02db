using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized texts: one row per key in Resources/Localization.txt, its cells separated by ';' in
/// the order of LocalizationLanguage after the key.
/// </summary>
public class LoadTables : MonoBehaviour {
	public static LoadTables instance;

	// One font per LocalizationLanguage, so non-Latin texts display.
	public List<Font> fonts;

	private Dictionary<string, string> textes = new Dictionary<string, string>();

	public LocalizationLanguage language { get; private set; }

	void Awake() {
		instance = this;
		ResetTextes(language);
	}

	/// <summary>
	/// Reads the table again and keeps the column of the given language.
	/// </summary>
	public void ResetTextes(LocalizationLanguage _language) {
		language = _language;
		textes.Clear();

		foreach(string line in Resources.Load<TextAsset>("Localization").text.Split('\n')) {
			string[] cells = line.TrimEnd('\r').Split(';');

			if(cells.Length > (int)language + 1)
				textes[cells[0]] = cells[(int)language + 1];
		}
	}

	public string GetText(string key) {
		return textes[key];
	}
}
