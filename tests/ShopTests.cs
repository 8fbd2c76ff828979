// Shop: Buy1-Buy4 through the pay stand-in (unpaid unless this test's own call sets it paid), route 15, gold.
using System.Linq;
using HexPlayer;
using HexServer;
using Xunit;

public class ShopTests : GameTest
{
    Account Me
    {
        get { return Game.Server.Accounts[global::Player.LocalPlayer.accountid]; }
    }

    public override void Dispose()
    {
        Activity.Paid = false;
        base.Dispose();
    }

    [Fact]
    public void UnpaidGivesNoGold()
    {
        Do("wait 2");
        Do("click ShopForm.Create");
        Do("click ShopForm.Buy1");
        Do("wait 1");
        string pay = Activity.Calls.Single(c => c.StartsWith("Pay("));
        Assert.Contains("|0.01|600金币|" + global::Player.LocalPlayer.accountid + "-", pay);
        Assert.Equal(100, Me.Gold);
        Assert.Empty(Me.PriceCounts);
        Assert.DoesNotContain("message:", Do("screen"));
    }

    [Theory]
    [InlineData("Buy1", "0", 600)]
    [InlineData("Buy2", "1", 1200)]
    [InlineData("Buy3", "2", 1800)]
    [InlineData("Buy4", "3", 3000)]
    public void PaidFirstPackIsDoubleThenSingle(string buy, string pack, int gold)
    {
        Do("wait 2");
        Do("click ShopForm.Create");
        Activity.Paid = true;
        Do("click ShopForm." + buy);
        Assert.Contains("message: 您获得了" + (2 * gold) + "金币！", Do("wait 1") + Do("screen"));
        Assert.Equal(100 + 2 * gold, global::Player.LocalPlayer.gold);
        Do("click ShopForm." + buy);
        Do("wait 1");
        Activity.Paid = false;
        Assert.Equal(100 + 3 * gold, Me.Gold);
        Assert.Equal(100 + 3 * gold, global::Player.LocalPlayer.gold);
        Assert.Equal(2, Me.PriceCounts[pack]);
    }

    [Fact]
    public void PaidOfflineGivesNoGold()
    {
        Do("wait 2");
        Do("click ShopForm.Create");
        Activity.Paid = true;
        Do("net off");
        Do("click ShopForm.Buy1");
        Do("wait 1");
        Do("net on");
        Activity.Paid = false;
        Assert.Equal(100, Me.Gold);
        Assert.Equal(100, global::Player.LocalPlayer.gold);
    }
}
