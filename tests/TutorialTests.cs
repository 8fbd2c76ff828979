// The first-play tutorial and the seven-star prompt, through the Player's scene.
using System.Linq;
using Xunit;

public class TutorialTests : BoardTest
{
    static bool Open(int x, int y)
    {
        return Grid.Grids[x, y].Enable;
    }

    [Fact]
    public void FirstMode1RunsTheTutorialOnce()
    {
        Do("wait 1");
        Do("click StartUI.Mode1");
        Do("wait 0.5");
        Assert.True(Open(3, 6));
        Assert.Equal(1, Grid.Grids.Cast<Grid>().Count(g => g != null && g.Enable));
        // Place: three single tiles, each on the one cell it opens.
        Do("drag 0 3 6");
        Do("drag 0 3 8");
        Do("drag 0 4 7");
        Do("wait 0.5");
        // Rotate: the pair may not be dragged until it has been turned.
        Assert.Contains("drag refused", Do("drag 0 3 4"));
        Assert.Contains("message: 点击可旋转位置", Do("screen"));
        Do("tap 0");
        Do("wait 1");
        Do("drag 0 3 4");
        Do("wait 1");
        // Bin: one use, then a drop next to the merged cell, the merge point.
        Assert.Contains("message: 点击使用垃圾桶", Do("screen"));
        Do("click RubbishBin.Click");
        Assert.Equal(0, RubbishBin.BinCount);
        Do("wait 1");
        Assert.Contains("message: 发光六角为合成点", Do("screen"));
        Piece(1);
        Assert.Contains("placed", Do("drag 0 2 5"));
        Do("wait 1.5");
        Assert.False(NewPlayer.isNew);
        Assert.True(Grid.Grids.Cast<Grid>().All(g => g == null || g.Enable));
        Assert.Equal(3, RubbishBin.BinCount);

        Game.Build();
        Do("click StartUI.Mode1");
        Do("wait 0.5");
        Assert.True(Grid.Grids.Cast<Grid>().All(g => g == null || g.Enable));
        Piece(1);
        Assert.Contains("placed", Do("drag 0 0 3"));
    }

    [Fact]
    public void FirstSevenPromptsForTheStarWhichOpensTheLoopingDemo()
    {
        NewPlayer.isNew = false;
        Do("wait 1");
        Do("click StartUI.Mode1");
        Cell(3, 6, 7);
        Do("wait 0.5");
        Assert.True(Grid.Grids[3, 6].bilinStar.gameObject.activeSelf);
        Assert.False(NewPlayer.canDrag);
        Assert.False(NewPlayer.ResetButton.activeSelf);
        Do("click Bilin.ShowTip");
        Assert.Contains("form TipGridForm", Do("screen"));
        Assert.Equal(Block.BlockType.seven, TipGrid.Grids[1, 2].blockType);
        Do("wait 1");
        Assert.True(NewPlayer.canDrag);
        Assert.Equal(Block.BlockType.none, TipGrid.Grids[1, 2].blockType);
        Do("wait 1");
        Assert.Equal(Block.BlockType.seven, TipGrid.Grids[1, 2].blockType);
        // Two more rounds of the demo, each with its blast: none of the blast's layers is left behind.
        Do("wait 3.8");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Effect)));
        // Only the first seven prompts.
        Assert.False(NewPlayer.fristStar);
        Cell(0, 3, 7);
        Do("wait 0.5");
        Assert.True(NewPlayer.canDrag);
    }
}
