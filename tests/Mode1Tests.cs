// Mode 1 through the Player's scene: merges, combos, the tier-7 blast, refused drops, the saved board, game over.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Board setup through the game's own members: cells by SetSprite, the current piece as NewPlayer sets it.</summary>
public abstract class BoardTest : GameTest
{
    /// <summary>Mode 1 with the tutorial and the star prompt already seen.</summary>
    protected void Mode1()
    {
        NewPlayer.isNew = false;
        NewPlayer.fristStar = false;
        Do("wait 1");
        Do("click StartUI.Mode1");
    }

    protected static void Cell(int x, int y, int tier)
    {
        Grid.Grids[x, y].SetSprite((Block.BlockType)tier);
    }

    protected static int Tier(int x, int y)
    {
        return (int)Grid.Grids[x, y].blockType;
    }

    /// <summary>The current piece: one tile, or two side by side (shape 0, the second two columns right).</summary>
    protected static void Piece(params int[] tiers)
    {
        Plan p = Plan.Plans[0];
        p.node = Plan.GetPlanType(tiers.Length == 1 ? 3 : 0);
        for (int i = 0; i < tiers.Length; i++)
        {
            p.blocks[i].SetType((Block.BlockType)tiers[i]);
        }
        p.refresh();
    }

    /// <summary>Every cell but (3,6) full with tier 1 + y mod 3, so no two neighbours match.</summary>
    protected static void FillAllBut36()
    {
        foreach (Grid g in Grid.Grids)
        {
            if (g != null && !(g.X == 3 && g.Y == 6))
            {
                g.SetSprite((Block.BlockType)(1 + g.Y % 3));
            }
        }
    }

    protected static HexServer.GameServer Server
    {
        get { return HexPlayer.Game.Server; }
    }

    protected static HexServer.Account Account
    {
        get { return Server.Accounts[global::Player.LocalAccountID]; }
    }
}

public class Mode1Tests : BoardTest
{
    [Fact]
    public void DragRotateAndPlace()
    {
        Mode1();
        Piece(1, 2);
        Do("tap 0");
        Assert.Contains("placed", Do("drag 0 3 6"));
        // Turned half round: the tier-2 tile leads, the tier-1 tile lies two columns right of it.
        Assert.Equal(2, Tier(3, 6));
        Assert.Equal(1, Tier(3, 8));
        Assert.Equal(2, Grid.Full.Count);
    }

    [Fact]
    public void MergesUpgradeAtThePlacedCellAndChainAsCombos()
    {
        Mode1();
        Cell(3, 2, 1);
        Cell(3, 4, 1);
        Cell(3, 8, 1);
        Cell(2, 5, 2);
        Cell(2, 7, 2);
        Cell(4, 7, 3);
        Piece(1);
        Do("drag 0 3 6");
        Do("wait 2");
        // Four 1s make a 2 at the placed cell (4 x 1 x combo 1), that 2 and two more make a 3 (3 x 2 x combo 2);
        // the 3 has one equal neighbour only, so the chain stops.
        Assert.Equal(3, Tier(3, 6));
        Assert.Equal(3, Tier(4, 7));
        Assert.Equal(2, Grid.Full.Count);
        Assert.Equal(4 + 12, Global.Score);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnEqualPairMergesAtItsHeadTile(bool turned)
    {
        Mode1();
        Cell(3, 4, 2);
        Cell(3, 10, 2);
        Piece(2, 2);
        if (turned)
        {
            Do("tap 0");
        }
        Do("drag 0 3 6");
        Do("wait 1");
        // All four 2s are one group: 4 x 2, the 3 where the piece's first tile went, wherever the turn put it.
        Assert.Equal(8, Global.Score);
        Assert.Single(Grid.Full);
        Assert.Equal(3, Tier(3, turned ? 8 : 6));
    }

    [Fact]
    public void TierSevenBlastsItsNeighbours()
    {
        Mode1();
        Cell(3, 4, 7);
        Cell(3, 8, 7);
        Cell(2, 5, 3);
        Cell(4, 7, 5);
        Cell(0, 3, 1);
        Piece(7);
        Do("drag 0 3 6");
        Do("wait 2");
        // 3 x 7 for the merge, then tier x 2 for each neighbour cleared; the cell itself is cleared too.
        Assert.Equal(21 + 6 + 10, Global.Score);
        Assert.Equal(3, global::Player.LocalPlayer.popstar);
        Assert.Single(Grid.Full);
        Assert.Equal(1, Tier(0, 3));
    }

    [Fact]
    public void InTheSnowWhiteSkinTheMergedTilesSendTheirStarLightToTheMergeCell()
    {
        Mode1();
        global::Player.LocalPlayer.selectskin = 4;
        Cell(3, 4, 1);
        Cell(3, 8, 1);
        Piece(1);
        Do("drag 0 3 6");
        GameObject[] lights = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "xingguang(Clone)").ToArray();
        Assert.Equal(2, lights.Length);
        Vector3 cell = Grid.Grids[3, 6].transform.position;
        Vector3[] from = lights.Select(l => l.transform.position).ToArray();
        Do("wait 0.3");
        for (int i = 0; i < 2; i++)
        {
            Vector3 moved = lights[i].transform.position - from[i], toCell = cell - from[i];
            Assert.True(moved.x * toCell.x + moved.y * toCell.y > 0);
        }
    }

    [Theory]
    [InlineData("disabled")]
    [InlineData("full")]
    [InlineData("second tile on a full cell")]
    public void ADropOnADisabledOrFullCellIsRefused(string where)
    {
        Mode1();
        if (where == "disabled")
        {
            Grid.Grids[3, 6].Enable = false;
        }
        else
        {
            Cell(3, where == "full" ? 6 : 8, 2);
        }
        Piece(where == "second tile on a full cell" ? new[] { 1, 1 } : new[] { 1 });
        Do("drag 0 3 6");
        Do("wait 1");
        Assert.Equal(where == "disabled" ? 0 : 1, Grid.Full.Count);
        Assert.Equal(1, (int)Plan.Plans[0].blocks[0].blockType);
        Assert.Equal(Vector3.one, Plan.Plans[0].transform.localScale);
    }

    [Fact]
    public void BoardAndScoreAreKeptOnLeavingAndRestored()
    {
        Mode1();
        Cell(3, 4, 1);
        Cell(3, 8, 1);
        Cell(0, 3, 5);
        Piece(1);
        Do("drag 0 3 6");
        Do("wait 1");
        Do("click GameControl.ReturnMenu");
        Assert.Contains("form StartUI", Do("screen"));
        Do("click StartUI.Mode1");
        Assert.Equal(3, Global.Score);
        Assert.Equal(2, Tier(3, 6));
        // Going to the background saves too; the next app start brings the board back.
        Cell(6, 3, 4);
        Do("pause");
        Game.Build();
        Do("click StartUI.Mode1");
        Assert.Equal(3, Global.Score);
        Assert.Equal(new[] { 2, 5, 4 }, new[] { Tier(3, 6), Tier(0, 3), Tier(6, 3) });
        Assert.Equal(3, Grid.Full.Count);
    }

    [Theory]
    [InlineData("TryAgain")]
    [InlineData("GoesOn")]
    [InlineData("GoesOn short")]
    [InlineData("BackHome")]
    public void AFullBoardEndsTheGame(string button)
    {
        Mode1();
        Global.Score = 57;
        FillAllBut36();
        Piece(1);
        Do("drag 0 3 6");
        Do("wait 1");
        Assert.Contains("form OverInfoForm", Do("screen"));
        Do("wait 1.5");
        Assert.Contains("form TryAgainForm", Do("screen"));
        Assert.Equal(57, Account.Score);
        Assert.False(File.Exists(Path.Combine(Data, "GridData.txt")));
        if (button == "GoesOn short")
        {
            Account.Gold = 29;
        }
        Do("click TryAgainForm." + button.Split(' ')[0]);
        Do("wait 0.5");
        string screen = Do("screen");
        if (button == "GoesOn short")
        {
            Assert.Contains("message: 唉，金币不够了", screen);
            Assert.Contains("form TryAgainForm", screen);
            return;
        }
        Do("wait 2.5");
        screen = Do("screen");
        Assert.DoesNotContain("form TryAgainForm", screen);
        Assert.DoesNotContain("form OverInfoForm", screen);
        Assert.Equal(button == "BackHome", screen.Contains("form StartUI"));
        if (button == "GoesOn")
        {
            // 30 gold, and a third of the full cells cleared.
            Assert.Equal(70, Account.Gold);
            Assert.Equal(70, global::Player.LocalPlayer.gold);
            Assert.Equal(37 - 12, Grid.Full.Count);
            Assert.Equal(57, Global.Score);
        }
        else
        {
            Assert.Empty(Grid.Full);
            Assert.Equal(0, Global.Score);
        }
    }
}
