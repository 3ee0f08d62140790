using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localised strings by key, read once from the text resource Localization/Strings: one string a
/// line, key and text separated by a tab ("\n" in the text stands for a line break). An unknown
/// key gives the key itself back.
/// </summary>
public class ExLocalization
{
	public const string ResourcePath = "Localization/Strings";

	private static ExLocalization m_instance = null;

	private Dictionary<string, string> m_strings = new Dictionary<string, string>();

	public static ExLocalization Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ExLocalization();
				m_instance.Load(ResourcePath);
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Lines without a tab and lines starting with '#' are skipped; a repeated key keeps the first text.
	/// </summary>
	public void Load(string path)
	{
		m_strings.Clear();

		TextAsset data = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (data == null)
		{
			Debug.LogError("[ExLocalization] Invalid Path : " + path);
			return;
		}

		string[] lines = data.text.Split('\n');
		for (int i = 0; i < lines.Length; ++i)
		{
			string line = lines[i].TrimEnd('\r');
			int tab = line.IndexOf('\t');
			if (tab <= 0 || line.StartsWith("#"))
			{
				continue;
			}

			string key = line.Substring(0, tab);
			if (m_strings.ContainsKey(key) == false)
			{
				m_strings.Add(key, line.Substring(tab + 1).Replace("\\n", "\n"));
			}
		}
	}

	public string GetString(string key)
	{
		string text;
		if (key != null && m_strings.TryGetValue(key, out text))
		{
			return text;
		}

		return key;
	}
}
