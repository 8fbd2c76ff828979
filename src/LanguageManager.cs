using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/language, one "key=text" a line. The table is read on the first Get.
/// </summary>
public class LanguageManager
{
    static Dictionary<string, string> Texts = null;

    public static string Get(string key)
    {
        if (Texts == null)
        {
            Texts = new Dictionary<string, string>();
            foreach (var line in Resources.Load<TextAsset>("language").text.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    Texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }
        return Texts[key];
    }
}
