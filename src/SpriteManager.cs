/*
 * Global sprite store: instance exposes sprites assigned in the inspector, and Sprites is a
 * string-keyed cache shared through Get and Set.
 */
using System.Collections.Generic;

using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    private void Awake()
    {
        SpriteManager.instance = this;
    }

    public static Sprite Get(string p)
    {
        Sprite result = null;
        SpriteManager.Sprites.TryGetValue(p, out result);
        return result;
    }

    /// <summary>
    /// Keeps the first sprite stored under a key and ignores later Sets for that key. Keys must not
    /// be null, since Dictionary rejects them.
    /// </summary>
    public static void Set(string p, Sprite sp)
    {
        Sprite sprite;
        if (!SpriteManager.Sprites.TryGetValue(p, out sprite))
        {
            SpriteManager.Sprites[p] = sp;
        }
    }

    public static SpriteManager instance;

    public static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

    public Sprite Icon;

    public Sprite Sex0;

    public Sprite Sex1;

    public Sprite Sex2;

    public Sprite Win;

    public Sprite Loss;
}
