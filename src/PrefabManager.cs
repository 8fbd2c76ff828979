using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs under Resources, loaded once by path and then kept.
/// </summary>
public class PrefabManager
{
    static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public static void Init()
    {
        Prefabs.Clear();
    }

    public static GameObject Load(string path)
    {
        GameObject prefab;
        if (!Prefabs.TryGetValue(path, out prefab))
        {
            prefab = Resources.Load<GameObject>(path);
            Prefabs[path] = prefab;
        }
        return prefab;
    }

    /// <summary>
    /// A copy in the scene; the prefab's own Awake parents it where it belongs.
    /// </summary>
    public static GameObject New(string path)
    {
        return Object.Instantiate(Load(path));
    }
}
