/*
 * Holds per-skin sprite tables loaded from Resources and the list of live SkinItems, and restyles
 * them when a skin changes. The player's skin comes from Player.LocalPlayer and the AI's from
 * AIControl.skinType. Buying or selecting a skin goes through DataManager, stores the server's
 * reply on LocalPlayer, then refreshes every non-AI item.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SkinManager : MonoBehaviour
{
    public static SkinManager.SkinType skinType
    {
        get
        {
            return Player.LocalPlayer.skinType;
        }
    }

    public static int hadGet
    {
        get
        {
            return Player.LocalPlayer.skinlist;
        }
    }

    /// <summary>
    /// Each Get*Sprite falls back to its type's default sprite table when the skin has no sprite
    /// for that block type.
    /// </summary>
    public static Sprite GetBlockSprite(SkinManager.SkinType st, Block.BlockType type)
    {
        if (blockSprite[(int)st, (int)type] != null)
        {
            return blockSprite[(int)st, (int)type];
        }
        return Block.BlockSprites[(int)type];
    }

    public static Sprite GetColorSprite(SkinManager.SkinType st, Block.BlockType type)
    {
        if (colorSprite[(int)st, (int)type] != null)
        {
            return colorSprite[(int)st, (int)type];
        }
        return Grid.ColorSprites[(int)type];
    }

    public static Sprite GetEffectSprite(SkinManager.SkinType st, Block.BlockType type)
    {
        if (effectSprite[(int)st, (int)type] != null)
        {
            return effectSprite[(int)st, (int)type];
        }
        return Effect.EffectSprites[(int)type];
    }

    public static void Init()
    {
        // Loads the three real skins by enum name; All is excluded. Column 0 of blockSprite is the
        // grid sprite, and columns 1 to 7 take block sprites with no suffix, color sprites with
        // "1" and effect sprites with "2". Column 0 of the color and effect tables stays null, so
        // their getters fall back.
        for (int i = 0; i < 3; i++)
        {
            blockSprite[i, 0] = Resources.Load<Sprite>("Skin/" + (SkinManager.SkinType)i + "/grid");
            for (int j = 1; j < 8; j++)
            {
                effectSprite[i, j] = Resources.Load<Sprite>("Skin/" + (SkinManager.SkinType)i + "/" + (Block.BlockType)j + "2");
                colorSprite[i, j] = Resources.Load<Sprite>("Skin/" + (SkinManager.SkinType)i + "/" + (Block.BlockType)j + "1");
                blockSprite[i, j] = Resources.Load<Sprite>("Skin/" + (SkinManager.SkinType)i + "/" + (Block.BlockType)j);
            }
        }
    }

    /// <summary>
    /// Refreshes only items whose isAI matches, each with the skin of its own side.
    /// </summary>
    private static void RefreshAll(bool isAI)
    {
        foreach (SkinItem skinItem in SkinItems)
        {
            if (skinItem.isAI == isAI)
            {
                if (skinItem.isAI)
                {
                    skinItem.Refresh(AIControl.skinType);
                }
                else
                {
                    skinItem.Refresh(SkinManager.skinType);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes from the stored selections, so the new skin must already be stored before this is
    /// called.
    /// </summary>
    public static void ChangeSkin(SkinManager.SkinType st, bool isAI)
    {
        SkinManager.RefreshAll(isAI);
    }

    public static void BuySkin(SkinManager.SkinType st, Action<bool> cb)
    {
        // The skin goes to the server as a power of two along with its price: 白雪公主 is sent as "4"
        // with "800". cb is called without a null check.
        DataManager.RequestBuySkin(Mathf.Pow(2f, (float)st) + string.Empty, SkinManager.SkinPrice[(int)st] + string.Empty, delegate(DataArgs da)
        {
            if (da.status == "0")
            {
                Player.LocalPlayer.gold = da.dataPlayer.gold;
                Player.LocalPlayer.skinlist = da.dataPlayer.skinlist;
                Player.LocalPlayer.selectskin = da.dataPlayer.selectskin;
                SkinManager.RefreshAll(false);
                cb(true);
            }
            else
            {
                cb(false);
            }
        });
    }

    public static void SelectSkin(SkinManager.SkinType st, Action<bool> cb)
    {
        DataManager.RequestSelectSkin(Mathf.Pow(2f, (float)st) + string.Empty, delegate(DataArgs da)
        {
            if (da.status == "0")
            {
                Player.LocalPlayer.selectskin = da.dataPlayer.selectskin;
                SkinManager.RefreshAll(false);
                cb(true);
            }
            else
            {
                // On failure the choice is stored locally anyway, so the skin still changes and
                // only cb's argument differs.
                Player.LocalPlayer.selectskin = (int)Mathf.Pow(2f, (float)st);
                SkinManager.RefreshAll(false);
                cb(false);
            }
        });
    }

    /// <summary>
    /// Indexed by SkinType; 经典 is free.
    /// </summary>
    public static int[] SkinPrice = new int[]
    {
        0,
        600,
        800
    };

    public static List<SkinItem> SkinItems = new List<SkinItem>();

    public static Sprite[,] blockSprite = new Sprite[3, 8];

    public static Sprite[,] colorSprite = new Sprite[3, 8];

    public static Sprite[,] effectSprite = new Sprite[3, 8];

    public enum SkinType
    {
        经典,
        美食,
        白雪公主,
        All
    }
}
