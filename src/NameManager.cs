using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random nicknames for new players and the computer opponent, one a line in
/// Resources/random_name.
/// </summary>
public class NameManager
{
    static List<string> Names = new List<string>();

    public static void Init()
    {
        Names.Clear();
        foreach (var line in Resources.Load<TextAsset>("random_name").text.Split('\n'))
        {
            string name = line.Trim();
            if (name.Length > 0)
            {
                Names.Add(name);
            }
        }
    }

    public static string GetRandomName()
    {
        return Names[Random.Range(0, Names.Count)];
    }
}
