/*
 * A draggable piece of one or two blocks dropped onto the AIGrid board, following either the AI's
 * drag target or the mouse. Reflash deals its content: a shape from RandomPlanType stored in node,
 * and block types from RandomBlockType or, in mode 2, from a queue. While dragging, OnDrag calls
 * Collide to find the cells under the blocks and tints them. OnEndDrag starts CheckMerge, which
 * writes the blocks into the cells, runs checkMerge rounds that clear groups of three or more and
 * upgrade a cell, then CheckOver deals new pieces or ends the game when no cell is free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class AIPlan : MonoBehaviour
{
    /// <summary>
    /// Each piece adds itself here in Start; HasMerge, EnableCount and CheckOver walk this list.
    /// </summary>
    public static List<AIPlan> Plans = new List<AIPlan>();
    public static Vector3 zeroPosition = Vector3.down * 330;

    public GameObject bgCircle;

    /// <summary>
    /// Rows from 1 are (row, column) offsets from the cell under blocks[0] to the other blocks'
    /// cells, as Collide and EnableCount read them; row 0 is the negation of row 1 in every pair
    /// shape and only shifts the drawing so the pair is centred.
    /// </summary>
    public int[,] node;
    /// <summary>
    /// blocks is the placement order, with blocks[0] on the anchor cell; norblocks keeps the order
    /// created in Start, and blocks is swapped whenever reverse is set.
    /// </summary>
    public Block[] blocks;

    public Block[] norblocks;

    private bool reverse = false;

    public bool only = false;

    public bool full = false;

    public bool drag = false;

    public bool isMerge = false;

    /// <summary>
    /// Loop flags for CheckMerge's two chains, one per placed cell; checkMerge clears the matching
    /// flag once its cell has no group left to merge.
    /// </summary>
    private bool mergeA = false;
    private bool mergeB = false;

    /// <summary>
    /// Target accumulated by Rotate, so repeated calls turn 180° from the last target rather than
    /// from a mid-tween angle.
    /// </summary>
    Quaternion endRotation = Quaternion.identity;

    bool isCollide = false;

    /// <summary>
    /// 当前是否在作用
    /// </summary>
    public static bool HasMerge
    {
        get
        {
            foreach (AIPlan plan in Plans)
            {
                if (plan.isMerge)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // Use this for initialization
    void Start()
    {
        Plans.Add(this);
        blocks = new Block[2];
        norblocks = new Block[2];
        for (int i = 0; i < 2; i++)
        {
            blocks[i] = Instantiate(Block.PREFAB).GetComponent<Block>();
            blocks[i].transform.SetParent(transform, false);
            blocks[i].isAI = true;

            norblocks[i] = blocks[i];
        }
        Reflash();

        if (AI.isAI && AI.instance != null)
        {
            AI.instance.Refresh(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Closes 30% of the gap each frame; the AI path also refreshes the drop preview, while the
        // mouse path holds the piece 150 canvas-scaled units above the pointer.
        if (drag)
        {
            if (AI.isAI)
            {
                this.transform.position = Vector3.Lerp(transform.position, AI.instance.dragPosition, 0.3f);
                OnDrag();
            }
            else
            {
                this.transform.position = Vector3.Lerp(transform.position, Input.mousePosition + Vector3.up * 150 * UICanvas.instance.transform.localScale.y, 0.3f);
            }
        }
    }

    /// <summary>
    /// Shape table: 3 is a single block, while 0, 1 and 2 put the second block in the neighbour at
    /// column +2, at row +1 column -1, or at row +1 column +1. Any other id gives one zero row.
    /// </summary>
    private static int[,] GetPlanType(int n)
    {
        switch (n)
        {
            case 3: return new int[,] { { 0, 0 } };
            case 0: return new int[,] { { 0, -2 }, { 0, 2 } };
            case 1: return new int[,] { { -1, 1 }, { 1, -1 } };
            case 2: return new int[,] { { -1, -1 }, { 1, 1 } };
        }
        return new int[1, 2];
    }

    /// <summary>
    /// Deals a type from 1 to count, the larger of Global.MaxType and Global.AIMaxType capped at 7,
    /// favouring low types. Weights start equal; each index i in the first half gives 0.15 ×
    /// (count/2 - i) of its weight to its mirror index, and index i maps to type count - i. For
    /// count 4 the chances are 17.5, 21.25, 28.75 and 32.5 for types 4, 3, 2 and 1.
    /// </summary>
    private int RandomBlockType()
    {
        int count = 0;
        count = Mathf.Min(Global.MaxType > Global.AIMaxType ? Global.MaxType : Global.AIMaxType, 7);

        float[] types = new float[count];
        for (int i = 0; i < count; i++)
        {
            types[i] = 100f / count;
        }

        for (int i = 0; i < count / 2; i++)
        {
            float t = types[i] * (count / 2 - i) * 0.15f;

            types[i] -= t;

            types[count - 1 - i] += t;
        }

        float random = UnityEngine.Random.value * 100;
        for (int i = 0; i < count; i++)
        {
            float total = 0;
            for (int j = 0; j <= i; j++)
            {
                total += types[j];
            }
            if (random < total)
            {
                return count - i;
            }
        }

        // Reached when count is 0, or if rounding leaves the running total at or below the roll.
        return 1;
    }
    /// <summary>
    /// Pops the piece in with a 0.5 s scale tween from zero, which also undoes Hide, and deals a
    /// new shape and block types.
    /// </summary>
    public void Reflash()
    {
        transform.DOScale(Vector3.one, 0.5f).ChangeStartValue(Vector3.zero);

        only = false;

        for (int i = 0; i < 2; i++)
        {
            blocks[i].gameObject.SetActive(true);
        }

        // Mode 2 takes the next entry from GameControl.playerPlans when there is one; otherwise it
        // generates one and also enqueues it on GameControl.aiPlans.
        if (GameControl.ModeType == 2)
        {
            if (GameControl.playerPlans.Count > 0)
            {
                PlanInfo plan = GameControl.playerPlans.Dequeue();
                node = plan.node;

                for (int i = 0; i < 2; i++)
                {
                    blocks[i].SetType(plan.blockTypes[i]);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    blocks[i].SetType((Block.BlockType)RandomBlockType());
                }
                node = RandomPlanType();

                PlanInfo plan = new PlanInfo();
                plan.node = node;
                plan.blockTypes[0] = blocks[0].blockType;
                plan.blockTypes[1] = blocks[1].blockType;
                GameControl.aiPlans.Enqueue(plan);
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                blocks[i].SetType((Block.BlockType)RandomBlockType());
            }
            node = RandomPlanType();
        }

        // With reverse set, blocks is swapped and positions are mirrored (up and left instead of
        // down and right), so once Rotate has turned the transform 180° blocks[0] still sits on
        // the anchor side. Unreversed shape 0: offset is -0.5 W, putting blocks[0] at -0.5 W and
        // blocks[1] at +0.5 W.
        if (reverse)
        {
            blocks[0] = norblocks[1];
            blocks[1] = norblocks[0];

            Vector3 offset = Vector3.up * node[0, 0] * 0.5f * Block.H + Vector3.left * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = offset;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                Vector3 pos = offset + Vector3.up * node[i, 0] * Block.H + Vector3.left * 0.5f * node[i, 1] * Block.W;
                blocks[i].transform.localPosition = pos;
            }
        }
        else
        {
            blocks[0] = norblocks[0];
            blocks[1] = norblocks[1];

            Vector3 offset = Vector3.down * node[0, 0] * 0.5f * Block.H + Vector3.right * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = offset;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                Vector3 pos = offset + Vector3.down * node[i, 0] * Block.H + Vector3.right * 0.5f * node[i, 1] * Block.W;
                blocks[i].transform.localPosition = pos;
            }
        }

        // When both blocks share a type, isHead marks norblocks[0], whichever slot it now holds
        // after a swap.
        if (node.GetLength(0) > 1 && blocks[0].blockType == blocks[1].blockType)
        {
            if (reverse)
            {
                blocks[1].isHead = true;
                blocks[0].isHead = false;
            }
            else
            {
                blocks[0].isHead = true;
                blocks[1].isHead = false;
            }
        }
        else
        {
            blocks[0].isHead = false;
            blocks[1].isHead = false;
        }

        // A single-block shape hides the second Block; placement loops run over node's rows, so
        // only blocks[0] is used.
        if (node.GetLength(0) == 1)
        {
            only = true;

            for (int i = 1; i < 2; i++)
            {
                blocks[i].gameObject.SetActive(false);
            }
        }
        if(GameControl.ModeType == 2)
        {
            CheckEnable();
            GameControl.CheckMode2Over();
        }
    }

    /// <summary>
    /// When EnableCount finds no fit, sets GameControl.isAIOver, pauses the AI and opens
    /// FaildInfoForm on AICanvas; otherwise clears isAIOver.
    /// </summary>
    public void CheckEnable()
    {
        if (EnableCount() < 1)
        {
            GameControl.isAIOver = true;
            AI.instance.Pause();
            #region Info
            Debug.Log("AI GG!");
            #endregion
            FaildInfoForm.Create(AICanvas.instance);
        }
        else
        {
            GameControl.isAIOver = false;
        }
    }

    /// <summary>
    /// Counts placements summed over all pieces: a single block counts 1 if any cell is empty, and
    /// a pair counts each empty cell from which every other offset in node reaches an existing
    /// empty cell inside the array.
    /// </summary>
    public static int EnableCount()
    {
        int count = 0;
        foreach (AIPlan plan in Plans)
        {
            if (plan.only)
            {
                if (AIGrid.Empty.Count > 0)
                {
                    count++;
                }
            }
            else
            {
                foreach (AIGrid g in AIGrid.Empty)
                {
                    bool enable = true;
                    for (int i = 1; i < plan.node.GetLength(0); i++)
                    {
                        int tx = g.X + plan.node[i, 0];
                        int ty = g.Y + plan.node[i, 1];
                        if (AIGrid.OutIndex(tx, ty) || AIGrid.Grids[tx, ty] == null || !AIGrid.Grids[tx, ty].empty)
                        {
                            enable = false;
                            break;
                        }
                    }

                    if (enable)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Turns only the visuals; RotateData flips which Block is blocks[0].
    /// </summary>
    public void Rotate()
    {
        endRotation = endRotation * Quaternion.Euler(0, 0, -180);
        transform.DORotateQuaternion(endRotation, 0.5f);
    }

    /// <summary>
    /// Toggles reverse and, for a pair, swaps blocks so blocks[0] refers to the other Block; node
    /// itself is unchanged.
    /// </summary>
    public void RotateData()
    {
        reverse = !reverse;
        if (node.GetLength(0) > 1)
        {
            if (reverse)
            {
                blocks[0] = norblocks[1];
                blocks[1] = norblocks[0];
            }
            else
            {
                blocks[0] = norblocks[0];
                blocks[1] = norblocks[1];
            }

        }
    }


    /// <summary>
    /// The Collider2D under blocks[0]'s world position must be an empty, enabled AIGrid, and each
    /// further offset in node must reach an existing empty, enabled cell. Each block's aigrid is
    /// set as matches are found, so after a failed test some blocks may still point at cells;
    /// OnDrag clears tints through those references.
    /// </summary>
    bool Collide()
    {
        Collider2D coll = Physics2D.OverlapPoint(blocks[0].transform.position);
        if (coll != null)
        {
            AIGrid g = coll.gameObject.GetComponent<AIGrid>();
            if (g != null && g.empty && g.enable)
            {
                blocks[0].aigrid = g;
                if (node.GetLength(0) == 1)
                {
                    return true;
                }
                else
                {
                    // Starts at the number of other blocks and must reach 0, meaning each one
                    // found its cell.
                    int count = node.GetLength(0) - 1;
                    for (int i = 1; i < node.GetLength(0); i++)
                    {
                        int tx = g.X + node[i, 0];
                        int ty = g.Y + node[i, 1];
                        if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && AIGrid.Grids[tx, ty].empty && AIGrid.Grids[tx, ty].enable)
                        {
                            blocks[i].aigrid = AIGrid.Grids[tx, ty];
                            count--;
                        }
                    }

                    if (count == 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Weights shapes by how many empty cells can anchor them: validTypes starts with one entry for
    /// the single block and gains an entry t per fitting anchor. If shape 0 fits at 10 anchors and
    /// 1 and 2 nowhere, the list is [3, 0 × 10] and a single has a 1 in 11 chance.
    /// </summary>
    public static int[,] RandomPlanType()
    {
        // Mode 1 deals a single 5% of the time up front, and drops the single's list entry
        // whenever a pair fits.
        if (GameControl.ModeType == 1)
        {
            if (UnityEngine.Random.value <= 0.05f)
            {
                return GetPlanType(3);
            }
        }
        List<int> validTypes = new List<int>();

        validTypes.Add(3);

        for (int t = 0; t < 3; t++)
        {
            int[,] planType = GetPlanType(t);

            foreach (AIGrid g in AIGrid.Empty)
            {
                bool enable = true;
                for (int i = 1; i < planType.GetLength(0); i++)
                {
                    int tx = g.X + planType[i, 0];
                    int ty = g.Y + planType[i, 1];
                    if (AIGrid.OutIndex(tx, ty) || AIGrid.Grids[tx, ty] == null || !AIGrid.Grids[tx, ty].empty)
                    {
                        enable = false;
                        break;
                    }
                }

                if (enable)
                {
                    validTypes.Add(t);
                }
            }
        }
        if (GameControl.ModeType == 1 && validTypes.Count > 1)
        {
            validTypes.RemoveAt(0);
        }
        return GetPlanType(validTypes[UnityEngine.Random.Range(0, validTypes.Count)]);
    }

    /// <summary>
    /// After each drop: if any cell is empty, every piece is dealt anew and the AI is refreshed
    /// with Plans[0]; otherwise the AI side is over.
    /// </summary>
    public static void CheckOver()
    {
        if (AIGrid.Empty.Count > 0)
        {
            foreach (AIPlan p in Plans)
            {
                p.Reflash();
            }
            if (AI.isAI && AI.instance != null)
            {
                AI.instance.Refresh(Plans[0]);
            }
        }
        else
        {
            GameControl.isAIOver = true;
            AI.instance.Pause();
            FaildInfoForm.Create(AICanvas.instance);

        }
    }

    /// <summary>
    /// One merge round from cell g: for a group of three or more, the others fly toward g with a
    /// skin-chosen effect (none for other skins) and are cleared, then after 0.3 s the round scores
    /// count × type. Below seven, g becomes the next type and its flag stays set for another round;
    /// three type-2 cells score 6 and g becomes type 3. At seven, g and its occupied neighbours are
    /// cleared instead.
    /// </summary>
    IEnumerator checkMerge(AIGrid g, bool merge)
    {
        AIGrid.tempSame.Clear();
        g.FindSame();
        int count = AIGrid.tempSame.Count;
        if (AIGrid.tempSame.Count > 2)
        {
            Block.BlockType bt = g.blockType;
            foreach (AIGrid grid in AIGrid.tempSame)
            {
                if (grid != g)
                {
                    switch (AIControl.skinType)
                    {
                        case SkinManager.SkinType.经典:
                            Effect.Create1(grid.blockType, grid.transform.position, g.transform.position, AICanvas.instance);
                            break;
                        case SkinManager.SkinType.美食:
                            Effect.Create1(grid.blockType, grid.transform.position, g.transform.position, AICanvas.instance);
                            break;
                        case SkinManager.SkinType.白雪公主:
                            Effect.CreateXG(grid.transform.position, g.transform.position, AICanvas.instance);
                            break;
                    }
                    grid.SetSprite(Block.BlockType.none);
                }
            }

            yield return new WaitForSeconds(0.3f);

            int score = count * (int)bt;
            Global.AddAIScore(score);
            // Postfix increment: previous keeps the merged type and bt holds the next one.
            Block.BlockType previous = bt++;
            if (previous < Block.BlockType.seven)
            {
                g.SetSprite(bt);
            }
            else
            {
                if (merge)
                {
                    mergeA = false;
                }
                else
                {
                    mergeB = false;
                }
                g.SetSprite(Block.BlockType.none);
                Effect.Create3(g.transform.position, Vector3.one * 1.5f, AICanvas.instance);
                yield return new WaitForSeconds(0.1f);
                // At seven each occupied neighbour adds twice its type value, so a type-3
                // neighbour adds 6.
                score = 0;

                ///左上
                int tx = g.X - 1; int ty = g.Y - 1; int countNum = 0;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }
                ///左下
                tx = g.X - 1; ty = g.Y + 1;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }
                ///上
                tx = g.X; ty = g.Y - 2;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }
                ///下
                tx = g.X; ty = g.Y + 2;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }
                ///右上
                tx = g.X + 1; ty = g.Y - 1;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }
                ///右下
                tx = g.X + 1; ty = g.Y + 1;
                if (!AIGrid.OutIndex(tx, ty) && AIGrid.Grids[tx, ty] != null && !AIGrid.Grids[tx, ty].empty)
                {
                    countNum = (int)AIGrid.Grids[tx, ty].blockType * 2;
                    score += countNum;
                    Effect.Create2(AIGrid.Grids[tx, ty].blockType, AIGrid.Grids[tx, ty].transform.position, AICanvas.instance);
                    AIGrid.Grids[tx, ty].SetSprite(Block.BlockType.none);
                }

                if (score > 0)
                {
                    Global.AddAIScore(score);
                }
            }
        }
        else
        {
            // A group of two or fewer ends this chain.
            if (merge)
            {
                mergeA = false;
            }
            else
            {
                mergeB = false;
            }
        }
    }

    /// <summary>
    /// If Collide succeeds, hides the piece, writes each block's type into its cell, repeats merge
    /// rounds every 0.3 s until the flags drop, then calls CheckOver; a failed drop changes no cell
    /// and deals nothing. isMerge spans the whole run.
    /// </summary>
    IEnumerator CheckMerge()
    {
        isMerge = true;
        if (Collide())
        {
            isCollide = true;
            Hide();
            AIGrid[] gs = new AIGrid[node.GetLength(0)];
            for (int i = 0; i < node.GetLength(0); i++)
            {
                blocks[i].aigrid.SetSprite(blocks[i].blockType);
                gs[i] = blocks[i].aigrid;
            }

            // Different types give two independent chains, one per cell, run side by side until
            // both end.
            if (gs.Length > 1)
            {
                if (gs[0].blockType != gs[1].blockType)
                {
                    mergeA = true;
                    mergeB = true;
                    while (mergeA || mergeB)
                    {
                        if (mergeA)
                        {
                            EffectTimer.Do(checkMerge(gs[0], true));
                        }
                        if (mergeB)
                        {
                            EffectTimer.Do(checkMerge(gs[1], false));
                        }
                        if (mergeA || mergeB)
                        {
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                }
                else
                {
                    // Equal types form one group, so one chain runs from the cell holding
                    // norblocks[0], which is gs[1] when reversed.
                    mergeA = true;
                    while (mergeA)
                    {
                        if (reverse && gs.Length > 1)
                        {
                            EffectTimer.Do(checkMerge(gs[1], true));
                        }
                        else
                        {
                            EffectTimer.Do(checkMerge(gs[0], true));
                        }
                        if (mergeA)
                        {
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                }
            }
            else
            {
                mergeA = true;
                while (mergeA)
                {
                    EffectTimer.Do(checkMerge(gs[0], true));
                    if (mergeA)
                    {
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }

            CheckOver();
        }
        isMerge = false;
    }

    /// <summary>
    /// Stays at zero scale until Reflash tweens it back.
    /// </summary>
    void Hide()
    {
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Clears last frame's preview tints, then tints the target cells with the blocks' types if the
    /// piece fits.
    /// </summary>
    public void OnDrag()
    {
        for (int i = 0; i < node.GetLength(0); i++)
        {
            if (blocks[i].aigrid != null)
            {
                blocks[i].aigrid.SetColor(Block.BlockType.none);
            }
        }

        if (Collide())
        {
            for (int i = 0; i < node.GetLength(0); i++)
            {
                if (blocks[i].aigrid != null)
                {
                    blocks[i].aigrid.SetColor(blocks[i].blockType);
                }
            }
        }
    }

    public void OnBeginDrag()
    {
        drag = true;
    }

    /// <summary>
    /// Clears preview tints, hands CheckMerge to EffectTimer, then snaps the piece back to
    /// zeroPosition; drag is cleared so Update stops following.
    /// </summary>
    public void OnEndDrag()
    {
        for (int i = 0; i < node.GetLength(0); i++)
        {
            if (blocks[i].aigrid != null)
            {
                blocks[i].aigrid.SetColor(Block.BlockType.none);
            }
        }
        EffectTimer.Do(CheckMerge());

        this.transform.localPosition = zeroPosition;
        drag = false;
        isCollide = false;
    }
}
