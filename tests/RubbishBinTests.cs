// The rubbish bin through the Player's scene: free uses, bought uses, short of gold, and the shake hint.
using UnityEngine;
using Xunit;

public class RubbishBinTests : BoardTest
{
    /// <summary>Taps the bin with a tier-7 piece in hand (never drawn at the start) and says whether it was thrown.</summary>
    bool Throw()
    {
        Piece(7);
        Do("click RubbishBin.Click");
        Do("wait 0.3");
        return Plan.Plans[0].blocks[0].blockType != Block.BlockType.seven;
    }

    [Fact]
    public void ThreeFreeUsesThenTwoBoughtThenNone()
    {
        Mode1();
        for (int i = 2; i >= 0; i--)
        {
            Assert.True(Throw());
            Assert.Equal(i, RubbishBin.BinCount);
        }
        Assert.Equal(100, Account.Gold);
        Assert.True(Throw());
        Assert.Equal(80, Account.Gold);
        Assert.Equal("40金币", RubbishBin.instance.Info.text);
        Assert.True(Throw());
        Assert.Equal(40, Account.Gold);
        Assert.Equal(40, global::Player.LocalPlayer.gold);
        Assert.False(Throw());
        Assert.Contains("message: 唉，金币不够了", Do("screen"));
        Assert.Equal(40, Account.Gold);
    }

    [Fact]
    public void ShortOfGoldSaysSo()
    {
        Mode1();
        RubbishBin.BinCount = 0;
        Account.Gold = 19;
        Assert.False(Throw());
        Assert.Contains("message: 唉，金币不够了", Do("screen"));
        Assert.Equal(0, RubbishBin.GetTimes);
        Assert.Equal(19, Account.Gold);
    }

    /// <summary>In mode 2 a shared piece may fit nowhere: while the bin can still be used it shakes, else the player is out.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShakesWhenNoPieceFits(bool binLeft)
    {
        NewPlayer.isNew = false;
        NewPlayer.fristStar = false;
        Do("wait 1");
        Do("click StartUI.Mode2");
        // Before the match starts: every cell full but two apart, the next shared piece a pair.
        FillAllBut36();
        Grid.Grids[0, 3].SetSprite(Block.BlockType.none);
        GameControl.aiPlans.Clear();
        PlanInfo pair = new PlanInfo();
        pair.node = Plan.GetPlanType(0);
        GameControl.aiPlans.Enqueue(pair);
        if (!binLeft)
        {
            RubbishBin.BinCount = 0;
            global::Player.LocalPlayer.gold = 0;
        }
        Piece(1);
        Do("drag 0 3 6");
        Do("wait 0.05");
        Quaternion r = RubbishBin.instance.transform.rotation;
        Assert.Equal(!binLeft, GameControl.isPlayerOver);
        Assert.Equal(binLeft, r != Quaternion.identity);
        Assert.Equal(!binLeft, Do("screen").Contains("form FaildInfoForm"));
        if (binLeft)
        {
            // Using the bin stops the hint.
            Do("click RubbishBin.Click");
            Assert.True(Plan.ShakeCoroutine == null);
        }
    }
}
