/*
 * Parses the Localization asset once, on the first Get, into a static dictionary that every later
 * call reuses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Localization.txt (key=value lines); an unknown key returns itself.
/// </summary>
public static class CustomLocalization
{
    static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                int n = lines[i].IndexOf('=');
                // n > 0 skips lines without '=' and lines that start with it. Both sides are
                // trimmed, which also drops a trailing '\r'. A repeated key keeps its last value.
                if (n > 0)
                {
                    texts[lines[i].Substring(0, n).Trim()] = lines[i].Substring(n + 1).Trim();
                }
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
