using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the player's hexagonal board; the statics hold the whole board shared by every
/// cell.
/// </summary>
public class Grid : MonoBehaviour
{

    public static GameObject PREFAB = null;
    public static Transform Parent = null;
    /// <summary>
    /// Doubled-column layout: a row's cells sit at every second Y, so the six neighbours are (X±1,
    /// Y±1) and (X, Y±2); unused slots stay null.
    /// </summary>
    public static Grid[,] Grids;
    /// <summary>
    /// Empty and Full partition the board's cells; only SetSprite and Reset move cells between
    /// them, keyed on the empty flag.
    /// </summary>
    public static List<Grid> Empty = new List<Grid>();
    public static List<Grid> Full = new List<Grid>();
    public static List<Grid> tempSame = new List<Grid>();

    public static Sprite[] ColorSprites = new Sprite[8];

    public static float W = 0;
    public static float H = 0;

    /// <summary>
    /// Mode 1's board and score, kept as a text file like Global's war files: the score on the
    /// first line, then "X,Y,tier" for every full cell.
    /// </summary>
    static string GridDataPath = Application.persistentDataPath + "/GridData.txt";

    public int X;
    public int Y;

    public Image image;
    public Block.BlockType blockType;

    public Button bilinStar;
    public ComboTag comboTag;

    public bool empty = true;
    /// <summary>
    /// A disabled cell takes no piece; the tutorial opens its target cells one by one.
    /// </summary>
    public bool Enable = true;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    /// <summary>
    /// Setting a type also keeps the Empty/Full lists in step; the empty flag guards against adding
    /// a cell twice.
    /// </summary>
    public void SetSprite(Block.BlockType type)
    {
        image.overrideSprite = SkinManager.GetBlockSprite(SkinManager.skinType, type);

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

        // The highest tile seen widens the range Plan draws from; Global.Reset lowers it again.
        if ((int)type > Global.MaxType)
        {
            Global.MaxType = (int)type;
        }

        // A tier-7 cell shows its star; only mode 1 lets it be tapped, and there NewPlayer.CreateStar
        // prompts a tap on it until the first star has been tapped.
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
                NewPlayer.CreateStar(transform.position);
            }
        }
        else
        {
            this.bilinStar.gameObject.SetActive(false);
        }

        // The 经典 skin draws an empty cell grey rather than white.
        if (SkinManager.skinType == SkinManager.SkinType.经典 && type == Block.BlockType.none)
        {
            image.color = new Color(56 / 255f, 56 / 255f, 56 / 255f);
        }
        else
        {
            image.color = Color.white;
        }
    }

    /// <summary>
    /// Preview tint while a piece hovers; only empty cells change, so placed tiles keep their
    /// colour.
    /// </summary>
    public void SetColor(Block.BlockType type)
    {
        if (empty)
        {
            switch (SkinManager.skinType)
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
    /// Depth-first flood fill over equal neighbours into tempSame; the IndexOf check stops cycles,
    /// and the caller must clear tempSame first.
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
    /// True for coordinates outside the array; slots inside it can still be null.
    /// </summary>
    public static bool OutIndex(int x, int y)
    {
        return x < 0 || x > Grids.GetLength(0) - 1 || y < 0 || y > Grids.GetLength(1) - 1;
    }

    /// <summary>
    /// Clears every placed tile, which returns each cell to Empty through SetSprite.
    /// </summary>
    public static void Refresh()
    {
        foreach (Grid g in Grid.Grids)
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
    /// Rebuilds a hexagon whose side rows shrink away from the middle. With dia = 7 the rows hold
    /// 4,5,6,7,6,5,4 cells and Y runs 0..12.
    /// </summary>
    public static void Reset(int dia)
    {
        if (Grids != null)
        {
            foreach (Grid g in Grid.Grids)
            {
                if (g != null)
                {
                    Destroy(g.gameObject);
                }
            }
        }

        Empty.Clear();
        Full.Clear();

        Grids = new Grid[dia, dia * 2 - 1];
        int halfScene = dia / 2;

        for (int i = 0; i < dia; i++)
        {
            // lineOver is the distance from the middle row; it shortens the row and shifts its
            // first Y so the hex stays centred.
            int lineOver = Mathf.Abs(i - halfScene);
            for (int j = 0; j < dia - lineOver; j++)
            {
                Grid g = (Instantiate(PREFAB, Vector3.up * (halfScene - i) * H + Vector3.left * (halfScene - lineOver * 0.5f - j) * W, Quaternion.identity)
                                as GameObject).GetComponent<Grid>();
                g.transform.SetParent(Parent, false);
                g.X = i;
                g.Y = lineOver + j * 2;
                Grids[i, g.Y] = g;

                Empty.Add(g);
            }
        }
    }

    /// <summary>
    /// Keeps mode 1's board and score for the next StartMode1. A full board is a finished game,
    /// so its save is dropped instead.
    /// </summary>
    public static void SaveAll()
    {
        if (Empty.Count == 0)
        {
            ClearGridData();
            return;
        }
        StreamWriter sw = File.CreateText(GridDataPath);
        sw.WriteLine(Global.Score);
        foreach (Grid g in Full)
        {
            sw.WriteLine(g.X + "," + g.Y + "," + (int)g.blockType);
        }
        sw.Close();
    }

    /// <summary>
    /// Runs after Global.Reset has cleared the board: puts the saved tiles and score back and draws
    /// pieces that fit the restored board.
    /// </summary>
    public static void LoadAll()
    {
        if (File.Exists(GridDataPath))
        {
            StreamReader sr = File.OpenText(GridDataPath);
            Global.Score = int.Parse(sr.ReadLine());
            string info;
            while ((info = sr.ReadLine()) != null)
            {
                string[] s = info.Split(',');
                Grids[int.Parse(s[0]), int.Parse(s[1])].SetSprite((Block.BlockType)int.Parse(s[2]));
            }
            sr.Close();
            foreach (var p in Plan.Plans)
            {
                p.Reflash();
            }
        }
    }

    public static void ClearGridData()
    {
        if (File.Exists(GridDataPath))
        {
            File.Delete(GridDataPath);
        }
    }
}
