using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key from the tab-separated Resources table "localization": the first row names the
/// languages, each other row holds a key and its text in each language.
/// </summary>
public static class XLocalization
{
	static string[] languages;

	static Dictionary<string, string[]> table;

	/// <summary>
	/// The text for key in AppInfo's language (None counts as English). A key with no row or an
	/// empty cell comes back as itself.
	/// </summary>
	public static string Get(string key)
	{
		if (table == null)
		{
			Load();
		}
		AppInfo.LANGUAGE language = AppInfo.Instance.DefaultLanguage;
		int column = System.Array.IndexOf(languages, language == AppInfo.LANGUAGE.None ? "English" : language.ToString());
		string[] row;
		if (column > 0 && table.TryGetValue(key, out row) && column < row.Length && row[column] != string.Empty)
		{
			return row[column];
		}
		return key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		languages = new string[0];
		TextAsset file = Resources.Load<TextAsset>("localization");
		if (file == null)
		{
			return;
		}
		string[] lines = file.text.Replace("\r", string.Empty).Split('\n');
		languages = lines[0].Split('\t');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] row = lines[i].Split('\t');
			table[row[0]] = row;
		}
	}
}
