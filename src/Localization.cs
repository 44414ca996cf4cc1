using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's text by key, from Resources/Localization.txt ("key = value" lines).
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> _strings;

    /// <summary>The text of the key, or the key itself when the file has none.</summary>
    public static string GetString(string key)
    {
        if (_strings == null)
        {
            _strings = new Dictionary<string, string>();
            TextAsset asset = Resources.Load("Localization") as TextAsset;
            foreach (string line in asset.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    _strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimStart().TrimEnd('\r').Replace("\\n", "\n");
            }
        }
        string value;
        return _strings.TryGetValue(key, out value) ? value : key;
    }
}
