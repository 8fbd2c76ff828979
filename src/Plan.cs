/*
 * Runs a draggable piece of one or two coloured blocks that the player drops onto the board's grid
 * cells, rotates by clicking, and that then merges matching neighbours for score. Reflash picks
 * the shape and block types, lays the blocks out and re-checks whether any piece still fits;
 * refresh only redoes the layout. Dragging previews the target cells through Collide, and
 * releasing starts CheckMerge, which writes the blocks into the grid, repeats checkMerge rounds
 * until nothing more combines, and then calls CheckOver to refill every piece or end the game. All
 * pieces share the static Plans list, and EnableCount and HasMerge read across it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Each instance handles its own pointer events; board state lives in Grid's static members and is
/// read and written directly.
/// </summary>
public class Plan : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject bgCircle;

    /// <summary>
    /// Rows of (X, Y) grid offsets from GetPlanType: row 0 only centres the layout, and rows 1 and
    /// up are offsets of the other blocks from block 0's cell. A single row means a one-block
    /// piece.
    /// </summary>
    public int[,] node;

    /// <summary>
    /// Block order as seen on screen after rotation: block 0 is the anchor that Collide tests, and
    /// block i goes to the cell offset by node row i.
    /// </summary>
    public Block[] blocks;
    /// <summary>
    /// Creation order, never reordered, so rotation can rebuild blocks from it.
    /// </summary>
    public Block[] norblocks;

    /// <summary>
    /// Accumulated target rotation; each click multiplies in another half turn so the tween always
    /// continues from the last target.
    /// </summary>
    Quaternion endRotation = Quaternion.identity;
    bool reverse = false;

    /// <summary>
    /// True when the piece has a single block and the second block is hidden.
    /// </summary>
    public bool only = false;
    public bool full = false;

    public bool drag;
    /// <summary>
    /// True while CheckMerge runs; HasMerge reports it across all pieces.
    /// </summary>
    public bool isMerge;

    public static List<Plan> Plans = new List<Plan>();

    /// <summary>
    /// Rest position, 380 units below the parent's origin, that a piece returns to after every
    /// drop.
    /// </summary>
    public static Vector3 zeroPosition = Vector3.down * 380;

    /// <summary>
    /// Host of the single bin-shaking loop; replaced rather than stacked each time CheckEnable
    /// finds no legal move.
    /// </summary>
    public static MonoBehaviour ShakeCoroutine = null;

    public static bool HasMerge
    {
        get
        {
            foreach (var plan in Plans)
            {
                if (plan.isMerge)
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Registers the piece and builds its two blocks before Reflash, because Reflash sets their
    /// types and positions.
    /// </summary>
    void Start()
    {
        Plans.Add(this);
        blocks = new Block[2];
        norblocks = new Block[2];
        for (int i = 0; i < 2; i++)
        {
            blocks[i] = Instantiate(Block.PREFAB).GetComponent<Block>();
            blocks[i].transform.SetParent(this.transform, false);
            blocks[i].plan = this;
            norblocks[i] = blocks[i];
        }
        Reflash();

        // Finds the screen size in a reference space whose short side is 640 or long side 1136.
        // For 1080x1920 the ratio 0.5625 is just below 640/1136 (about 0.5634), so width is 640
        // and height 640*1920/1080, about 1138.
        float ratio = 1f * Screen.width / Screen.height;
        if (ratio > 640f / 1136f)
        {
            TempWidth = 1136f * Screen.width / Screen.height;
            TempHight = 1136;
        }
        else
        {
            TempWidth = 640;
            TempHight = 640f * Screen.height / Screen.width;
        }
    }


    /// <summary>
    /// Screen width and height in reference units, used by Update to map the mouse into local
    /// coordinates.
    /// </summary>
    float TempWidth;
    float TempHight;

    // Update is called once per frame
    void Update()
    {
        if (drag)
        {
            // Moves 30% of the way toward the pointer each frame, so the piece trails the finger
            // smoothly. The pointer is centred on the screen and scaled to reference units, and
            // +150 keeps the piece above the touch point; a pointer at screen centre targets (0,
            // 150).
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,new Vector3((Input.mousePosition.x - Screen.width / 2f) * TempWidth / Screen.width, (Input.mousePosition.y - Screen.height/2f) * TempHight/Screen.height +150, 0),0.3f); 
        }

    }

    /// <summary>
    /// Shapes 0 to 2 put the second block at (X, Y+2), (X+1, Y-1) or (X+1, Y+1) from the first,
    /// three of the six neighbour directions used elsewhere. Row 0 is the negated second row, so
    /// the pair centres on the piece's origin. Any other n, including 3, gives the single block.
    /// </summary>
    public static int[,] GetPlanType(int n)
    {
        switch (n)
        {
            case 0:
                return new int[2, 2] { { 0, -2 }, { 0, 2 } };
            case 1:
                return new int[2, 2] { { -1, 1 }, { 1, -1 } };
            case 2:
                return new int[2, 2] { { -1, -1 }, { 1, 1 } };
        }
        return new int[1, 2] { { 0, 0 } };
    }

    /// <summary>
    /// Returns a type from 1 to n, weighted toward the low types. In mode 1, n is one less than
    /// Global.MaxType; in the other mode it is the larger of the two max types, capped at 7.
    /// </summary>
    int RandomBlockType()
    {
        int n = 0;
        if (GameControl.ModeType == 1)
        {
            n = Mathf.Min(7, Global.MaxType);
            n = Global.MaxType - 1;
            // When n would pass 6, type 7 comes straight out with a chance that falls from 7.5% at
            // score 0 to 3% at 5000 and stays at 3% after. Otherwise n is held at 6.
            if (n > 6)
            {
                if (Global.Score < 5000)
                {
                    if (Random.value <= Mathf.Lerp(0.075f, 0.03f, Global.Score / 5000.0f))
                        return 7;
                    else
                        n = 6;
                }
                else
                {
                    if (Random.value <= 0.03f)
                        return 7;
                    else
                        n = 6;
                }
            }
            
        }
        else
            n = Mathf.Min(Global.MaxType > Global.AIMaxType ? Global.MaxType : Global.AIMaxType, 7);
        // Starts from equal weights summing to 100. Each of the first n/2 weights gives a share to
        // its mirror slot, larger toward the ends.
        float[] res = new float[n];
        for (int i = 0; i < n; i++)
            res[i] = 100.0f / n;
        for (int i = 0; i < n / 2; i++)
        {
            // For n = 4: 25 each; i = 0 moves 7.5 (17.5 and 32.5), i = 1 moves 3.75 (21.25 and
            // 28.75). Slot i maps to type n - i, so type 4 gets 17.5% and type 1 gets 32.5%.
            float d = res[i] * (n / 2 - i) * 0.15f;
            res[i] -= d;
            res[n - 1 - i] += d;
        }
        // Walks the running sum of the weights until it passes the roll. The final return 1 covers
        // n = 0 and a roll not below the float total.
        float r = Random.value * 100;
        for (int i = 0; i < n; i++)
        {
            float s = 0;
            for (int j = 0; j <= i; j++)
                s += res[j];
            if (r < s)
                return n - i;
        }
        return 1;
    }

    /// <summary>
    /// Re-lays out the current blocks with a 0.5 s grow-in, keeping their types and shape; the same
    /// steps also run at the end of Reflash.
    /// </summary>
    public void refresh()
    {
        this.transform.DOScale(Vector3.one, 0.5f).ChangeStartValue(Vector3.zero);
        only = false;
        for (int i = 0; i < 2; i++)
        {
            blocks[i].gameObject.SetActive(true);
        }
        // When reversed, the parent is turned half a turn, so positions are mirrored with up and
        // left and the block references swapped. That way blocks[0] still sits where block 0
        // appears on screen.
        if(reverse)
        {
            blocks[0] = norblocks[1];
            blocks[1] = norblocks[0];
            // Block 0 goes to half of row 0 (half height per row, quarter width per column unit)
            // and each later block one row height and half a width per unit from it. For shape 0
            // that puts blocks at -0.5W and +0.5W.
            Vector3 start = Vector3.up * node[0, 0] * 0.5f * Block.H + Vector3.left * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = start;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                blocks[i].transform.localPosition = start + Vector3.up * node[i, 0] * Block.H + Vector3.left * 0.5f * node[i, 1] * Block.W;
            }
        }
        else
        {
            blocks[0] = norblocks[0];
            blocks[1] = norblocks[1];
            Vector3 start = Vector3.down * node[0, 0] * 0.5f * Block.H + Vector3.right * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = start;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                blocks[i].transform.localPosition = start + Vector3.down * node[i, 0] * Block.H + Vector3.right * 0.5f * node[i, 1] * Block.W;
            }
        }
        // With two same-typed blocks the head flag goes to norblocks[0] in both orientations;
        // CheckMerge starts the merge from that block's cell.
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
        // A one-row shape marks the piece single and hides block 1.
        if (node.GetLength(0) == 1)
        {
            only = true;
            for (int i = 1; i < 2; i++)
            {
                blocks[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws a new piece: random types, then a random shape, then overrides from the shared mode-2
    /// queue or the helper below, and finally layout and the mode-2 move check.
    /// </summary>
    public void Reflash()
    {
        this.transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.zero);
        only = false;
        for (int i = 0; i < 2; i++)
        {
            blocks[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < 2; i++)
        {
            blocks[i].SetType((Block.BlockType)RandomBlockType());
        }
        node = RandomPlanType();
        // In mode 2, unless the bin triggered this refill, the pieces are shared. A queued plan is
        // taken over whole; otherwise this one is queued in playerPlans, so both sides see the
        // same sequence.
        if (GameControl.ModeType == 2 && !RubbishBin.isBin)
        {
            if (GameControl.aiPlans.Count > 0)
            {
                PlanInfo info = GameControl.aiPlans.Dequeue();
                node = info.node;
                for (int j = 0; j < 2; j++)
                {
                    blocks[j].SetType(info.blockTypes[j]);
                }
            }
            else
            {
                PlanInfo info = new PlanInfo();
                info.node = node;
                info.blockTypes[0] = blocks[0].blockType;
                info.blockTypes[1] = blocks[1].blockType;
                GameControl.playerPlans.Enqueue(info);
            }
        }
        else
        {
            // Chance in percent to help the player: 40 below score 1000, then down to 20 at 5000
            // and to 0 at 10000, staying 0 beyond. At score 3000 it is (int)Lerp(40, 20, 0.5) =
            // 30.
            int per = 0;
            if (Global.Score < 1000)
                per = 40;
            else if (Global.Score < 5000)
                per = (int)Mathf.Lerp(40, 20, (Global.Score - 1000) / 4000.0f);
            else if (Global.Score < 10000)
                per = (int)Mathf.Lerp(20, 0, (Global.Score-5000) / 5000.0f);
            // Helps only when one or two empty cells remain: it looks for a type that would merge
            // on landing and gives both blocks that type.
            if (Grid.Empty.Count > 0 && Grid.Empty.Count < 3)
            {
                if (Random.Range(0, 100) < per && !RubbishBin.isBin)
                {
                    bool bo = true;
                    int tx = 0, ty = 0;
                    for (int i = 0; bo && i < Grid.Empty.Count; i++)
                    {
                        // Collects the occupied cells among the empty cell's six neighbours, at
                        // (X±1, Y±1) and (X, Y±2).
                        Grid g = Grid.Empty[i];
                        List<Grid> round = new List<Grid>();
                        tx = g.X - 1;
                        ty = g.Y - 1;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        tx = g.X - 1;
                        ty = g.Y + 1;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        tx = g.X;
                        ty = g.Y - 2;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        tx = g.X;
                        ty = g.Y + 2;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        tx = g.X + 1;
                        ty = g.Y - 1;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        tx = g.X + 1;
                        ty = g.Y + 1;
                        if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty)
                            round.Add(Grid.Grids[tx, ty]);
                        Debug.Log("round.Count = " + round.Count);
                        // Each neighbour's same-type group is found with FindSame into the shared
                        // Grid.tempSame. A group of more than one settles the type, and bo stops
                        // all further searching.
                        for (int j = 0; j < round.Count; j++)
                        {
                            if (bo)
                            {
                                Grid.tempSame.Clear();
                                round[j].FindSame();
                                Debug.Log("blockType = " + round[j].blockType + " count = " + Grid.tempSame.Count);
                                if (j < round.Count - 1)
                                {
                                    if (Grid.tempSame.Count > 1)
                                    {
                                        bo = false;
                                        blocks[0].SetType(Grid.tempSame[0].blockType);
                                        blocks[1].SetType(Grid.tempSame[0].blockType);
                                    }
                                }
                                else
                                {
                                    Debug.Log("round end");
                                    // On the last neighbour of the last empty cell, two empties
                                    // take that neighbour's group type with no size check. A
                                    // single empty cell first tries to find a type shared by at
                                    // least two of its neighbours.
                                    if (i < Grid.Empty.Count - 1)
                                    {
                                        if (Grid.tempSame.Count > 1)
                                        {
                                            bo = false;
                                            blocks[0].SetType(Grid.tempSame[0].blockType);
                                            blocks[1].SetType(Grid.tempSame[0].blockType);
                                        }
                                    }
                                    else
                                    {
                                        if (Grid.Empty.Count > 1)
                                        {
                                            bo = false;
                                            blocks[0].SetType(Grid.tempSame[0].blockType);
                                            blocks[1].SetType(Grid.tempSame[0].blockType);
                                        }
                                        else
                                        {
                                            Debug.Log("empty end");
                                            // Keeps the last neighbour's group type as the
                                            // fallback in case no type 1 to 7 appears twice around
                                            // the cell.
                                            g = Grid.tempSame[0];
                                            for (int jj = 1; jj < 8; jj++)
                                            {
                                                int count = 0;

                                                tx = Grid.Empty[0].X - 1;
                                                ty = Grid.Empty[0].Y - 1;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;
                                                tx = Grid.Empty[0].X - 1;
                                                ty = Grid.Empty[0].Y + 1;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;
                                                tx = Grid.Empty[0].X;
                                                ty = Grid.Empty[0].Y - 2;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;
                                                tx = Grid.Empty[0].X;
                                                ty = Grid.Empty[0].Y + 2;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;
                                                tx = Grid.Empty[0].X + 1;
                                                ty = Grid.Empty[0].Y - 1;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;
                                                tx = Grid.Empty[0].X + 1;
                                                ty = Grid.Empty[0].Y + 1;
                                                if (!Grid.OutIndex(tx, ty) && Grid.Grids[tx, ty] != null && !Grid.Grids[tx, ty].empty && (int)Grid.Grids[tx, ty].blockType == jj)
                                                    count++;

                                                Debug.Log("jj = " + jj + " count = " + count);
                                                if (count > 1)
                                                {
                                                    bo = false;
                                                    blocks[0].SetType((Block.BlockType)jj);
                                                    blocks[1].SetType((Block.BlockType)jj);
                                                    break;
                                                }
                                            }
                                            if (bo)
                                            {
                                                bo = false;
                                                blocks[0].SetType(g.blockType);
                                                blocks[1].SetType(g.blockType);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        round.Clear();
                    }
                }
            }
        }
        // The bin flag holds for one refill only.
        if (RubbishBin.isBin)
        {
            RubbishBin.isBin = false;
        }

        if (reverse)
        {
            blocks[0] = norblocks[1];
            blocks[1] = norblocks[0];
            // Same layout and head marking as refresh, now applied to the freshly chosen types and
            // shape.
            Vector3 start = Vector3.up * node[0, 0] * 0.5f * Block.H + Vector3.left * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = start;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                blocks[i].transform.localPosition = start + Vector3.up * node[i, 0] * Block.H + Vector3.left * 0.5f * node[i, 1] * Block.W;
            }
        }
        else
        {
            blocks[0] = norblocks[0];
            blocks[1] = norblocks[1];
            Vector3 start = Vector3.down * node[0, 0] * 0.5f * Block.H + Vector3.right * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = start;
            for (int i = 1; i < node.GetLength(0); i++)
            {
                blocks[i].transform.localPosition = start + Vector3.down * node[i, 0] * Block.H + Vector3.right * 0.5f * node[i, 1] * Block.W;
            }
        }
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
        if (node.GetLength(0) == 1)
        {
            only = true;
            for (int i = 1; i < 2; i++)
            {
                blocks[i].gameObject.SetActive(false);
            }
        }
        // Only mode 2 checks here whether the player is stuck.
        if (GameControl.ModeType == 2)
        {

            CheckEnable();
            GameControl.CheckMode2Over();
        }
    }

    /// <summary>
    /// Sets GameControl.isPlayerOver from the combined count of legal placements. When none remain,
    /// the player is kept alive if the bin can still be used, and the bin is shaken as a hint.
    /// </summary>
    public void CheckEnable()
    {
        if (EnableCount() < 1)
        {
            // The bin counts as usable with a charge left, or with GetTimes at most 1 and enough
            // gold for its current price.
            if (RubbishBin.BinCount >= 1 || (RubbishBin.GetTimes <= 1 && Player.LocalPlayer.gold >= RubbishBin.CurrentPrice))
            {
                GameControl.isPlayerOver = false;
                // Destroys any earlier shake host first, so only one shake loop runs at a time.
                if (ShakeCoroutine != null)
                    DestroyImmediate(ShakeCoroutine.gameObject);
                ShakeCoroutine = new GameObject().AddComponent<EffectTimer>();
                ShakeCoroutine.StartCoroutine(shake());
            }
            else
            {
                GameControl.isPlayerOver = true;
                Debug.Log("I am GG!");
                FaildInfoForm.Create(UICanvas.instance);
            }
        }
        else
        {
            GameControl.isPlayerOver = false;
        }
    }

    /// <summary>
    /// Loops forever, shaking the bin every 1.5 s; it stops only when its host object is destroyed.
    /// </summary>
    static IEnumerator shake()
    {
        while (true)
        {
            RubbishBin.instance.Shake();
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Counts legal placements across every piece: a single-block piece adds 1 if any cell is
    /// empty. A two-block piece adds 1 for each empty anchor whose offset cell is in range, present
    /// and empty. A half turn of a two-cell shape covers the same pair of cells, so orientation
    /// does not change the count.
    /// </summary>
    public static int EnableCount()
    {
        int c = 0;
        foreach (var plan in Plans)
        {
            if (plan.only)
            {
                if (Grid.Empty.Count > 0)
                    c += 1;
            }
            else
            {
                foreach (var grid in Grid.Empty)
                {
                    bool can = true;
                    for (int i = 1; i < plan.node.GetLength(0); i++)
                    {
                        int x = grid.X + plan.node[i, 0];
                        int y = grid.Y + plan.node[i, 1];
                        if (Grid.OutIndex(x, y)
                            || Grid.Grids[x, y] == null
                            || !Grid.Grids[x, y].empty)
                        {
                            can = false;
                            break;
                        }
                    }
                    if (can)
                        c += 1;
                }
            }
        }
        return c;
    }

    /// <summary>
    /// Flips the orientation and tweens another half turn over 0.5 s. Block references are swapped
    /// so blocks[0] keeps meaning the block at the on-screen anchor.
    /// </summary>
    void Rotate()
    {
        reverse = !reverse;
        endRotation *= Quaternion.Euler(0, 0, -180);
        this.transform.DORotateQuaternion(endRotation, 0.5f);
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
        // In the rotation step of the tutorial, moves on and animates the hint hand from the first
        // piece to between grid cells [3,4] and [4,5].
        if (NewPlayer.isNew)
            if (NewPlayer.isJiaoChengRotate)
            {
                NewPlayer.isJiaoChengRotate = false;
                NewPlayer.Next();
                TipHand.instance.DoMove(Plans[0].transform.position, (Grid.Grids[3, 4].transform.position + Grid.Grids[4, 5].transform.position) / 2, 2, true);
            }
        SoundManager.Play(SoundManager.SoundType.rotate);
    }

    /// <summary>
    /// Checks the drop target by the physics collider under block 0. Each block's grid is set as a
    /// side effect, so a failed check can leave some blocks pointing at cells from this or an
    /// earlier check.
    /// </summary>
    bool Collide()
    {
        var c2d = Physics2D.OverlapPoint(blocks[0].transform.position);
        if (c2d != null)
        {
            Grid g = c2d.gameObject.GetComponent<Grid>();
            if (g != null)
            {
                // Unlike EnableCount, Collide also requires each cell's Enable flag.
                if (g.empty && g.Enable)
                {
                    blocks[0].grid = g;
                    if (node.GetLength(0) == 1)
                        return true;
                    // c counts the blocks still without a cell; the placement is legal only when
                    // every offset cell was found.
                    int c = node.GetLength(0) - 1;
                    for (int i = 1; i < node.GetLength(0); i++)
                    {
                        int x = g.X + node[i, 0];
                        int y = g.Y + node[i, 1];
                        if (!Grid.OutIndex(x, y)
                            && Grid.Grids[x, y] != null
                            && Grid.Grids[x, y].empty && Grid.Grids[x, y].Enable)
                        {
                            blocks[i].grid = Grid.Grids[x, y];
                            c -= 1;
                        }
                    }
                    if (c == 0)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks a shape, weighting each two-block shape by how many empty anchors it fits. Index 3,
    /// the single block, starts in the list once.
    /// </summary>
    public static int[,] RandomPlanType()
    {
        // Mode 1 gives the single block a flat 5% before the weighted pick.
        if (GameControl.ModeType == 1 && Random.value <= 0.05f)
            return GetPlanType(3);
        List<int> indexs = new List<int>();
        indexs.Add(3);
        for (int ti = 0; ti < 3; ti++)
        {
            int[,] node = GetPlanType(ti);
            foreach (var grid in Grid.Empty)
            {
                bool can = true;
                for (int i = 1; i < node.GetLength(0); i++)
                {
                    int x = grid.X + node[i, 0];
                    int y = grid.Y + node[i, 1];
                    if (Grid.OutIndex(x, y)
                        || Grid.Grids[x, y] == null
                        || !Grid.Grids[x, y].empty)
                    {
                        can = false;
                        break;
                    }
                }
                if (can)
                    indexs.Add(ti);
            }
        }
        // Mode 1 drops the single-block entry whenever any two-block shape fits. For example, with
        // shape 0 fitting 3 anchors and shape 2 fitting 1, mode 1 picks shape 0 three times in
        // four. Mode 2 keeps the single entry and picks shape 0 three times in five.
        if (GameControl.ModeType == 1)
            if (indexs.Count > 1)
                indexs.RemoveAt(0);
        return GetPlanType(indexs[Random.Range(0, indexs.Count)]);
    }

    /// <summary>
    /// After a drop, refills every piece if any empty cell remains, not only the one just placed;
    /// otherwise ends the game for the current mode.
    /// </summary>
    public static void CheckOver()
    {
        if (Grid.Empty.Count > 0)
        {
            foreach (var plan in Plans)
            {
                plan.Reflash();
            }
        }
        else
        {
            if (GameControl.ModeType == 1)
                GameControl.GameOver1();
            else if (GameControl.ModeType == 2)
            {
                GameControl.isPlayerOver = true;
                FaildInfoForm.Create(UICanvas.instance);
            }
        }
    }

    /// <summary>
    /// Keep CheckMerge's loop running for the first and second placed cell; checkMerge clears a
    /// flag when its side stops combining.
    /// </summary>
    bool mergeA = false;
    bool mergeB = false;

    /// <summary>
    /// Number of merge rounds in the current drop.
    /// </summary>
    int combo;

    /// <summary>
    /// One merge round at cell g: if its same-type group has at least three cells, the others fly
    /// into g and are cleared, and g scores and moves up one type. A group of two or fewer ends the
    /// chain for that side.
    /// </summary>
    IEnumerator checkMerge(Grid g, bool sideA)
    {
        Grid.tempSame.Clear();
        g.FindSame();
        int count = Grid.tempSame.Count;
        // Base score is group size times type value: three type-3 cells give 9, and a combo count
        // of 2 on g doubles that to 18.
        if (Grid.tempSame.Count > 2)
        {
            Block.BlockType sbt = g.blockType;
            foreach (var grid in Grid.tempSame)
            {
                if (grid != g)
                {
                    switch (SkinManager.skinType)
                    {
                        case SkinManager.SkinType.经典:
                            Effect.Create1(grid.blockType, grid.transform.position, g.transform.position);
                            break;
                        case SkinManager.SkinType.美食:
                            Effect.Create1(grid.blockType, grid.transform.position, g.transform.position);
                            break;
                        case SkinManager.SkinType.白雪公主:
                            Effect.CreateXG(grid.transform.position, g.transform.position,UICanvas.instance);
                            break;
                    }
                    grid.SetSprite(Block.BlockType.none);
                }
            }
            int s = count * (int)sbt;
            Block.BlockType bt = sbt + 1;
            // A type past seven cannot merge again, so that side's chain ends before the first
            // wait.
            if (bt > Block.BlockType.seven)
            {
                if (sideA)
                    mergeA = false;
                else
                    mergeB = false;
            }
            yield return new WaitForSeconds(0.3f);
            ComboTag.Create(g);
            if (g.comboTag != null)
                s = s * g.comboTag.count;
            Global.AddScore(s);
            ScoreTag.Create(g.transform.position, "+" + s);
            // Below 8 the cell simply upgrades. Otherwise it bursts: MaxType becomes 8, the group
            // size is added to popstar counters, the cell clears, and each occupied neighbour is
            // cleared for twice its type value.
            if (bt < (Block.BlockType)8)
            {
                g.SetSprite(bt);
            }
            else
            {
                Global.MaxType = 8;
                Player.LocalPlayer.popstar += count;
                Global.PopStarOneShot += count;
                g.SetSprite(Block.BlockType.none);
                Effect.Create3(g.transform.position, Vector3.one * 1.5f,UICanvas.instance);
                GameControl.PlaySoundBomb();
                switch (SkinManager.skinType)
                {
                    case SkinManager.SkinType.经典:
                        yield return new WaitForSeconds(0.1f);
                        break;
                    case SkinManager.SkinType.美食:
                        yield return new WaitForSeconds(0.1f);
                        break;
                    case SkinManager.SkinType.白雪公主:
                        yield return new WaitForSeconds(0.1f);
                        break;
                }
                s = 0;
                int px = g.X - 1;
                int py = g.Y - 1;
                int ss = 0;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                px = g.X - 1;
                py = g.Y + 1;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                px = g.X;
                py = g.Y - 2;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                px = g.X;
                py = g.Y + 2;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                px = g.X + 1;
                py = g.Y - 1;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                px = g.X + 1;
                py = g.Y + 1;
                if (!Grid.OutIndex(px, py) && Grid.Grids[px, py] != null && !Grid.Grids[px, py].empty)
                {
                    ss = (int)Grid.Grids[px, py].blockType * 2;
                    ScoreTag.Create(Grid.Grids[px, py].transform.position, "+" + ss);
                    s = s + ss;
                    Effect.Create2(Grid.Grids[px, py].blockType, Grid.Grids[px, py].transform.position);
                    Grid.Grids[px, py].SetSprite(Block.BlockType.none);
                }
                if (s > 0)
                    Global.AddScore(s);
            }
        }
        else
        {
            // No merge here, so this side's chain stops.
            if (sideA)
                mergeA = false;
            else
                mergeB = false;
        }
    }

    /// <summary>
    /// Returns the fixed label followed by the combo count once more than one round has happened,
    /// else null.
    /// </summary>
    string getComboString()
    {
        if (combo > 1)
            return " 连击x" + combo;
        else
            return null;
    }

    /// <summary>
    /// Set inside CheckMerge before its first wait when the drop landed; OnEndDrag reads it and
    /// clears it.
    /// </summary>
    bool isCollide = false;
    /// <summary>
    /// Places the piece if Collide accepts it and runs merge rounds 0.3 s apart until no side can
    /// merge, then refills or ends the game via CheckOver. isMerge brackets the whole run, whether
    /// or not the drop landed.
    /// </summary>
    IEnumerator CheckMerge()
    {
        combo = 0;
        isMerge = true;
        if (Collide())
        {
            isCollide = true;
            // Hides the piece at scale zero; Reflash from CheckOver grows it back from zero.
            Hide();
            SoundManager.Play(SoundManager.SoundType.put);
            Grid[] gs = new Grid[node.GetLength(0)];
            for (int i = 0; i < node.GetLength(0); i++)
            {
                blocks[i].grid.SetSprite(blocks[i].blockType);
                gs[i] = blocks[i].grid;
            }
            if (gs.Length > 1)
            {
                // Different types merge from both cells independently. Same types merge only from
                // the head block's cell, which is gs[1] when reversed, because the two blocks
                // would join one group.
                if (gs[0].blockType != gs[1].blockType)
                {
                    mergeA = true;
                    mergeB = true;
                    while (mergeA || mergeB)
                    {
                        if (mergeA)
                            EffectTimer.Do(checkMerge(gs[0], true));
                        if (mergeB)
                            EffectTimer.Do(checkMerge(gs[1], false));
                        if (mergeA || mergeB)
                        {
                            combo += 1;
                            SoundManager.Play(SoundManager.SoundType.join);
                            yield return new WaitForSeconds(0.3f);
                        }
                    }
                }
                else
                {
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
                            combo += 1;
                            SoundManager.Play(SoundManager.SoundType.join);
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
                        combo += 1;
                        SoundManager.Play(SoundManager.SoundType.join);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            CheckOver();
        }
        isMerge = false;
    }
    /// <summary>
    /// Hides the piece by setting its scale to zero, keeping its object active.
    /// </summary>
    void Hide()
    {
        this.transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Clears the colour preview left on the cells from the previous check, then tints the target
    /// cells with the block types only if the whole piece fits.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        for (int i = 0; i < node.GetLength(0); i++)
        {
            if (blocks[i].grid != null)
            {
                blocks[i].grid.SetColor(Block.BlockType.none);
            }
        }
        if (Collide())
        {
            for (int i = 0; i < node.GetLength(0); i++)
            {
                if (blocks[i].grid != null)
                {
                    blocks[i].grid.SetColor(blocks[i].blockType);
                }
            }
        }
    }

    /// <summary>
    /// Dragging starts only when the tutorial allows it.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!NewPlayer.canDrag)
            return;
        drag = true;
        NewPlayer.OnDragStart();
    }

    /// <summary>
    /// Clears the preview, starts the drop, and snaps the piece back to its rest position; when the
    /// drop landed, the tutorial moves to its next step.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        for (int i = 0; i < node.GetLength(0); i++)
        {
            if (blocks[i].grid != null)
            {
                blocks[i].grid.SetColor(Block.BlockType.none);
            }
        }
        EffectTimer.Do(CheckMerge());
        this.transform.localPosition = zeroPosition;
        drag = false;
        if (!isCollide)
        { }
        else
            NewPlayer.Next();
        isCollide = false;
        NewPlayer.OnDragEnd();
    }

    /// <summary>
    /// A click that ends a drag does not rotate, and the tutorial can block rotation.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (drag)
            return;
        if (NewPlayer.canRotate)
            Rotate();
    }
}
