/*
 * Builds and tracks a hexagon-shaped board of cells, each showing its block through an Image
 * sprite. Reset lays the cells into a sparse 2D array in which each row uses every second column,
 * so the six neighbours of (X, Y) are (X±1, Y±1) and (X, Y±2). SetSprite changes a cell's block
 * and keeps the shared Empty and Full lists in step with its empty flag. AIPlan reads the lists
 * and the array to find where a piece fits, and calls FindSame to gather connected cells of one
 * type into tempSame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AIGrid : MonoBehaviour
{

    public static GameObject PREFAB = null;
    public static Transform Parent = null;
    /// <summary>
    /// Indexed [row, column]; only positions filled by Reset hold cells and every other position
    /// stays null, so lookups check both OutIndex and null.
    /// </summary>
    public static AIGrid[,] Grids;
    /// <summary>
    /// Empty and Full split the built cells by occupancy; SetSprite moves a cell only when its
    /// empty flag flips, so calling it again with another non-none type adds no duplicate.
    /// </summary>
    public static List<AIGrid> Empty = new List<AIGrid>();
    public static List<AIGrid> Full = new List<AIGrid>();
    /// <summary>
    /// Result and visited set of FindSame; it must be cleared before a new search, or cells left
    /// from the last one are skipped and counted again.
    /// </summary>
    public static List<AIGrid> tempSame = new List<AIGrid>();

    /// <summary>
    /// W is the horizontal step between cells two columns apart and H the step between rows; Reset
    /// needs both set beforehand.
    /// </summary>
    public static float W = 0;
    public static float H = 0;

    public int X;
    public int Y;

    public Image image;
    public Block.BlockType blockType;

    public Button bilinStar;

    public bool empty = true;
    public bool enable = true;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetSprite(Block.BlockType type)
    {
        image.overrideSprite = SkinManager.GetBlockSprite(AIControl.skinType, type);
        image.color = Color.white;

        blockType = type;
        if (type != Block.BlockType.none)
        {
            if (empty)
            {
                empty = false;
                Empty.Remove(this);
                Full.Add(this);
            }
        }
        else
        {
            if (!empty)
            {
                empty = true;
                Empty.Add(this);
                Full.Remove(this);
            }
        }

        // Raises Global.AIMaxType when this type is higher; AIPlan.RandomBlockType reads it to set
        // how many types it deals.
        if ((int)type > Global.AIMaxType)
        {
            Global.AIMaxType = (int)type;
        }

        // The bilinStar button appears only on a seven cell and is enabled only when
        // GameControl.ModeType is 1.
        if (type == Block.BlockType.seven)
        {
            this.bilinStar.gameObject.SetActive(true);
            if (GameControl.ModeType != 1)
            {
                this.bilinStar.enabled = false;
            }
            else
            {
                this.bilinStar.enabled = true;
            }
        }
        else
        {
            this.bilinStar.gameObject.SetActive(false);
        }

        // Under the 经典 skin an empty cell gets a dark grey tint; every other case sets white,
        // which also clears any preview tint from SetColor.
        if (AIControl.skinType == SkinManager.SkinType.经典 && type == Block.BlockType.none)
        {
            image.color = new Color(56 / 255f, 56 / 255f, 56 / 255f);
        }
        else
        {
            image.color = Color.white;
        }
    }

    /// <summary>
    /// Drop-preview tint: only empty cells change, with none restoring their resting colour and any
    /// other type darkening them (36/255 grey under 经典, 70% white otherwise).
    /// </summary>
    public void SetColor(Block.BlockType type)
    {
        if (empty)
        {
            switch (AIControl.skinType)
            {
                case SkinManager.SkinType.经典:
                    if (type != Block.BlockType.none)
                    {
                        image.color = new Color(36 / 255f, 36 / 255f, 36 / 255f);
                    }
                    else
                    {
                        image.color = new Color(56 / 255f, 56 / 255f, 56 / 255f);
                    }
                    break;
                default:
                    if (type != Block.BlockType.none)
                    {
                        image.color = Color.white * 0.7f;
                    }
                    else
                    {
                        image.color = Color.white;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Recursive flood fill from this occupied cell over the six neighbours with the same
    /// blockType, adding each reached cell once to tempSame; an empty start cell adds nothing, and
    /// the IndexOf check stops neighbours from recursing back into each other.
    /// </summary>
    public void FindSame()
    {
        if (!empty)
        {
            if (tempSame.IndexOf(this) < 0)
            {
                tempSame.Add(this);

                int tx = X - 1;
                int ty = Y - 1;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

                tx = X - 1;
                ty = Y + 1;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

                tx = X;
                ty = Y - 2;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

                tx = X;
                ty = Y + 2;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

                tx = X + 1;
                ty = Y - 1;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

                tx = X + 1;
                ty = Y + 1;
                if (!OutIndex(tx, ty) && Grids[tx, ty] != null && Grids[tx, ty].blockType == blockType)
                {
                    Grids[tx, ty].FindSame();
                }

            }
        }
    }


    /// <summary>
    /// True when (x, y) lies outside the array bounds; it says nothing about whether a cell exists
    /// there.
    /// </summary>
    public static bool OutIndex(int x, int y)
    {
        return x < 0 || x > Grids.GetLength(0) - 1 || y < 0 || y > Grids.GetLength(1) - 1;
    }



    public static void Refresh()
    {
        foreach (AIGrid g in AIGrid.Grids)
        {
            if (g != null)
            {
                if (!g.empty)
                {
                    g.SetSprite(Block.BlockType.none);
                }
            }
        }
    }

    /// <summary>
    /// Destroys any old cells and builds dia rows; row i holds dia - |i - dia/2| cells at columns
    /// lineOver, lineOver + 2, and so on. For dia = 5 the array is 5 by 9, row 0 has cells at
    /// columns 2, 4, 6 and row 2 at 0, 2, 4, 6, 8.
    /// </summary>
    public static void Reset(int dia)
    {
        if (Grids != null)
        {
            foreach (AIGrid g in AIGrid.Grids)
            {
                if (g != null)
                {
                    Destroy(g.gameObject);
                }
            }
        }

        Empty.Clear();
        Full.Clear();

        Grids = new AIGrid[dia, dia * 2 - 1];
        int row = 0;

        int halfScene = dia / 2;

        for (int i = 0; i < dia; i++)
        {
            int lineOver = Mathf.Abs(row - halfScene);
            for (int j = 0; j < dia - lineOver; j++)
            {
                // Row 0 is at the top, and the x offset shrinks by half a cell per lineOver to
                // centre shorter rows: for dia = 5, row 0 starts W left of centre, row 2 starts 2W
                // left.
                Grids[i, lineOver + j * 2] = (Instantiate(PREFAB, Vector3.up * (halfScene - i) * H + Vector3.left * (halfScene - lineOver * 0.5f - j) * W, Quaternion.identity)
                                as GameObject).GetComponent<AIGrid>();
                Grids[i, lineOver + j * 2].transform.SetParent(Parent, false);

                Grids[i, lineOver + j * 2].X = i;
                Grids[i, lineOver + j * 2].Y = lineOver + j * 2;

                Empty.Add(Grids[i, lineOver + j * 2]);
            }
            row++;
        }
    }
}
