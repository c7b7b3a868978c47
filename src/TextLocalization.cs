/*
 * Looks up the player-facing texts of the active locale. They ship as a text asset of key=value
 * lines at Resources/Localization/<LocalizationUtil.m_regionPrefix>/Strings, read once on first
 * use. Lines that are empty or start with '#' are skipped. An unknown key is logged and returned
 * as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TextLocalization
{
	private static Dictionary<string, string> _texts;

	public static string GetText(string key)
	{
		if (_texts == null)
		{
			_texts = Load("Localization/" + LocalizationUtil.m_regionPrefix + "/Strings");
		}

		string text;
		if (_texts.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogWarning("TextLocalization: no text for key " + key);
		return key;
	}

	private static Dictionary<string, string> Load(string path)
	{
		var texts = new Dictionary<string, string>();
		var asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("TextLocalization: missing strings file Resources/" + path);
			return texts;
		}

		foreach (var rawLine in asset.text.Split('\n'))
		{
			var line = rawLine.Trim();
			int split = line.IndexOf('=');
			if (line.Length == 0 || line[0] == '#' || split < 1)
			{
				continue;
			}
			texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
		}
		return texts;
	}
}
