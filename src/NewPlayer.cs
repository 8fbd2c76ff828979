/*
 * Runs a one-time guided tutorial and a separate first-star hint, each gated by a flag persisted
 * in PlayerPrefs. Awake stores the scene object in static fields, and Start hides or destroys it
 * depending on those flags. Check later launches the jiaocheng coroutine when isNew holds. That
 * coroutine walks fixed stages, each waiting until the shared static step counter, advanced by
 * Next, reaches its number, while toggling canDrag, canRotate and the TipHand pointer. The star
 * hint starts in CreateStar and ends in StarClick, which uses its own counter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class NewPlayer : MonoBehaviour {

    public static bool canDrag = true;
    public static bool isJiaoChengRotate;
    public static bool canRotate = true;

    /// <summary>
    /// Set in Awake so static members can reach the scene object; Unity's overloaded null check
    /// makes it compare equal to null once that object is destroyed.
    /// </summary>
    static NewPlayer instance;
    public GameObject resetButton;
    public static GameObject ResetButton;

    void Awake()
    {
        instance = this;
        ResetButton = resetButton;
    }

    /// <summary>
    /// Reads true until the key holds a positive value; a missing key reads as 0, so a fresh
    /// install starts with true. Setting true writes 0 and setting false writes 1.
    /// </summary>
    public static bool fristStar
    {
        get
        {
            if (PlayerPrefs.GetInt("fristStar") > 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("fristStar", 0);
            }
            else
            {
                PlayerPrefs.SetInt("fristStar", 1);
            }
        }
    }

    /// <summary>
    /// Uses the same encoding as fristStar under its own key: a missing key or 0 means the tutorial
    /// is still pending.
    /// </summary>
    public static bool isNew
    {
        get
        {
            if (PlayerPrefs.GetInt("NewPlayer") > 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("NewPlayer", 0);
            }
            else
            {
                PlayerPrefs.SetInt("NewPlayer", 1);
            }
        }
    }

    void Start()
    {
        // In both pending cases the object is kept alive but inactive so Check can reactivate it;
        // only when both flags are cleared is it destroyed together with the hint hand.
        if (isNew)
        {
            TipHand.instance.Pause();
            gameObject.SetActive(false);
        }
        else
        {
            if (fristStar)
            {
                TipHand.instance.Pause();
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
                TipHand.instance.Remove();
            }
        }
    }

    public static void Check()
    {
        if (instance != null)
        {
            if (isNew)
            {
                // The object must be active before StartCoroutine, because Unity does not start a
                // coroutine on an inactive GameObject.
                instance.gameObject.SetActive(true);
                instance.StartCoroutine(instance.jiaocheng());
            }
            else
            {
                if (fristStar)
                {
                    TipHand.instance.Pause();
                }
                else
                {
                    Destroy(instance.gameObject);
                    TipHand.instance.Remove();
                }
            }
        }
    }

    IEnumerator jiaocheng()
    {
        resetButton.SetActive(false);
        RubbishBin.instance.gameObject.SetActive(false);
        isJiaoChengRotate = true;
        canRotate = false;
        // Every cell is disabled first so that only the cells enabled stage by stage can accept a
        // placement; null entries are holes in the board and are skipped.
        Grid[,] grid = Grid.Grids;
        int row = grid.GetLength(0);
        int line = grid.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < line; j++)
            {
                Grid g = grid[i, j];
                if (g != null)
                {
                    g.Enable = false;
                }
            }
        }
        Grid.Grids[3, 6].Enable = true;
        yield return new WaitForSeconds(0.1f);
        Plan.Plans[0].blocks[0].SetType(Block.BlockType.one);
        Plan.Plans[0].node = Plan.GetPlanType(3);
        Plan.Plans[0].refresh();
        TipHand.instance.DoMove(Plan.Plans[0].transform.position, Grid.Grids[3, 6].transform.position, 2.0f, true);
        // Each yield return 1 waits one frame, so this polls until Next has been called once; the
        // later loops wait in turn for step to reach 2, 3 and so on.
        while (step < 1)
        {
            yield return 1;
        }

        Grid.Grids[3, 8].Enable = true;
        Plan.Plans[0].blocks[0].SetType(Block.BlockType.one);
        Plan.Plans[0].node = Plan.GetPlanType(3);
        Plan.Plans[0].refresh();
        TipHand.instance.DoMove(Plan.Plans[0].transform.position, Grid.Grids[3, 8].transform.position, 2f, true);
        while (step < 2)
        {
            yield return 1;
        }

        Grid.Grids[4, 7].Enable = true;
        Plan.Plans[0].blocks[0].SetType(Block.BlockType.two);
        Plan.Plans[0].node = Plan.GetPlanType(3);
        Plan.Plans[0].refresh();
        TipHand.instance.DoMove(Plan.Plans[0].transform.position, Grid.Grids[4, 7].transform.position, 2f, true);
        while (step < 3)
        {
            yield return 1;
        }

        // In this stage dragging is blocked and rotation is allowed, so the hint repeats a click
        // on the piece every second until step reaches 4.
        canRotate = true;
        canDrag = false;
        Grid.Grids[3, 4].Enable = true;
        Grid.Grids[4, 5].Enable = true;
        Plan.Plans[0].blocks[0].SetType(Block.BlockType.two);
        Plan.Plans[0].blocks[1].SetType(Block.BlockType.one);
        Plan.Plans[0].node = Plan.GetPlanType(2);
        Plan.Plans[0].refresh();
        while (step < 4)
        {
            TipHand.instance.DoClick(Plan.Plans[0].transform.position, 0.5f);
            TagText.Create().Set("点击可旋转位置");
            yield return new WaitForSeconds(1f);
        }

        // Dragging is allowed again so the piece can be placed on the cells at [3,4] and [4,5].
        canDrag = true;
        while (step < 5)
        {
            yield return 1;
        }

        TipHand.instance.Pause();
        yield return new WaitForSeconds(0.3f);

        Grid.Grids[3, 8].Enable = false;
        Grid.Grids[4, 7].Enable = false;
        yield return new WaitForSeconds(0.3f);
        // Enables the six cells around Grid.Full[0] at row and column offsets (-1,-1), (-1,+1),
        // (0,-2), (0,+2), (+1,-1) and (+1,+1), skipping any that are out of range or null. For
        // example, a cell at (3,6) enables (2,5), (2,7), (3,4), (3,8), (4,5) and (4,7).
        int x = Grid.Full[0].X - 1;
        int y = Grid.Full[0].Y - 1;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        x = Grid.Full[0].X - 1;
        y = Grid.Full[0].Y + 1;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        x = Grid.Full[0].X;
        y = Grid.Full[0].Y - 2;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        x = Grid.Full[0].X;
        y = Grid.Full[0].Y + 2;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        x = Grid.Full[0].X + 1;
        y = Grid.Full[0].Y - 1;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        x = Grid.Full[0].X + 1;
        y = Grid.Full[0].Y + 1;
        if (!Grid.OutIndex(x, y))
        {
            if (Grid.Grids[x, y] != null)
            {
                Grid.Grids[x, y].Enable = true;
            }
        }

        // The bin values are narrowed for this stage and dragging is blocked, so the only action
        // left is tapping the bin. The click hint is shifted right and down, scaled by the canvas,
        // to land on it.
        RubbishBin.BinCount = 1;
        RubbishBin.GetTimes = 2;
        RubbishBin.instance.gameObject.SetActive(true);
        canDrag = false;
        while (step < 6)
        {
            TipHand.instance.DoClick(RubbishBin.instance.transform.position + Vector3.right * 10f * UICanvas.WidthScale + Vector3.down * 20f * UICanvas.HeightScale, 0.5f);
            TagText.Create().Set("点击使用垃圾桶");
            yield return new WaitForSeconds(1f);
        }

        TipHand.instance.Pause();
        canDrag = true;
        // The tag is created after each one-frame wait, so a new one appears every frame until
        // step reaches 7.
        while (step < 7)
        {
            yield return 1;
            TagText.Create().Set("发光六角为合成点");
        }

        TipHand.instance.Pause();
        yield return new WaitForSeconds(1f);

        // Restores every cell and the reset button. It then persists isNew as false so Start
        // destroys the object on later runs, and sets the bin values to 3 and 0.
        Grid[,] grid1 = Grid.Grids;
        int row1 = grid1.GetLength(0);
        int line1 = grid1.GetLength(1);
        for (int i = 0; i < row1; i++)
        {
            for (int j = 0; j < line1; j++)
            {
                Grid g = grid1[i, j];
                if (g != null)
                {
                    g.Enable = true;
                }
            }
        }
        resetButton.SetActive(true);
        Destroy(gameObject);
        isNew = false;
        RubbishBin.BinCount = 3;
        RubbishBin.GetTimes = 0;
    }

    /// <summary>
    /// Progress counter shared by the jiaocheng wait loops; it starts at 0 and only grows through
    /// Next.
    /// </summary>
    static int step = 0;

    public static void Next()
    {
        step++;
    }

    /// <summary>
    /// While the tutorial object still exists, the pointer hint is hidden for the length of a drag
    /// and shown again by OnDragEnd.
    /// </summary>
    public static void OnDragStart()
    {
        if (instance != null)
        {
            TipHand.instance.Hide();
        }
    }

    public static void OnDragEnd()
    {
        if (instance != null)
        {
            TipHand.instance.Show();
        }
    }

    /// <summary>
    /// Static, so it runs through EffectTimer.Do rather than on this component. It keeps the reset
    /// button hidden and dragging blocked, repeating the click hint every second until StarClick
    /// raises starClickCount.
    /// </summary>
    static IEnumerator waitStarClick(Vector3 position)
   {
        ResetButton.SetActive(false);
        canDrag = false;
        while (starClickCount < 1)
        {
            TipHand.instance.DoClick(position, 0.5f);
            yield return new WaitForSeconds(1f);
        }

      canDrag = true;
        ResetButton.SetActive(true);
    }

   /// <summary>
   /// Only starts the hint while fristStar is still true.
   /// </summary>
   public static void CreateStar(Vector3 position)
    {
        if (fristStar)
        {
            EffectTimer.Do(waitStarClick(position));
        }
    }
    static int starClickCount = 0;
    public static void StarClick()
    {
        // fristStar is cleared and persisted first, so any later call does nothing; raising
        // starClickCount lets waitStarClick end on its next check.
        if (fristStar)
        {            
            fristStar = false;
            starClickCount++;
            TipHand.instance.Remove();
            Destroy(instance);
        }
    }
}
