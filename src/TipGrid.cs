/*
 * Builds the cells of a small hexagonal tip board. TipGridControl fills the static PREFAB, Parent,
 * W and H before Reset lays out Grids. SetSprite picks each cell's skin sprite and tint. The board
 * lives in a rectangular array where only every other column slot per row holds a cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipGrid : MonoBehaviour
{
    public int X, Y;
    public GameObject bilinStar;
    public Image image;
    public Block.BlockType blockType;
    public bool empty = true;
    public bool enable = true;

    public static GameObject PREFAB = null;
    public static Transform Parent = null;
    public static TipGrid[,] Grids = null;
    public static float W = 0;
    public static float H = 0;

    public static Sprite[] ColorSprites = new Sprite[8];

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetSprite(Block.BlockType type)
    {
        image.overrideSprite = SkinManager.GetBlockSprite(SkinManager.skinType, type);
        blockType = type;
        // Setting a sprite also raises the shared Global.MaxType whenever this type is higher.
        if ((int) type > Global.MaxType)
        {
            Global.MaxType = (int)type;
        }
        // Under the classic skin an empty cell is tinted dark grey (56/255 per channel); every
        // other case is untinted.
        if (SkinManager.skinType == SkinManager.SkinType.经典 && type == Block.BlockType.none)
        {
            image.color = new Color(56f/255,56f/255,56f/255);
        }
        else
        {
            image.color = Color.white;
        }
    }

    public static bool OutIndex(int x, int y)
    {
        // This only checks array bounds; an in-range slot may still be null, because rows are
        // sparse.
        return (x < 0 || x > Grids.GetLength(0) - 1 || y < 0 || y > Grids.GetLength(1) - 1);
    }

    public static void Reset(int dia)
    {
        if (Grids != null)
        {
            foreach (var item in Grids)
            {
                if(item != null)
                    Destroy(item.gameObject);
            }
        }
        // Rows run 0 to dia-1 and columns 0 to 2·dia-2. Row i holds dia-|i-c| cells at columns k,
        // k+2, …. With dia 3: c = 1, rows 0 and 2 use columns 1 and 3, and row 1 uses 0, 2 and 4.
        Grids = new TipGrid[dia, dia * 2 - 1];
        for (int i = 0; i < dia; i++)
        {
            int c = dia / 2;
            int k = Mathf.Abs(i - c);
            for (int n = 0; n < dia - k; n++)
            {
                // The y position is (c-i)·H, so row 0 sits on top. The x position is −(c − 0.5k −
                // n)·W, so each row shifts half a cell per step of k. For example, row 0 with n 0
                // gives x = −0.5W.
                Grids[i, k + n * 2] = (Instantiate(PREFAB, Vector3.up * (c - i) * H + Vector3.left * (c - k * 0.5f - n) * W, Quaternion.identity) as GameObject).GetComponent<TipGrid>();
                Grids[i, k + n * 2].transform.SetParent(Parent, false);
                Grids[i, k + n * 2].X = i;
                Grids[i, k + n * 2].Y = k + n * 2;
                Grids[i, k + n * 2].SetSprite(Block.BlockType.none);
            }
        }
    }

}
