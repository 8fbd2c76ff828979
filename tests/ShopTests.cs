// Shop: the packs (Buy1-Buy4) through the pay stand-in (unpaid unless this test's own call sets it paid), route 15, gold.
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
        // Paid is reset after every test, so a paid setting never carries into the next one.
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
        // There is exactly one Pay call. It carries the price 0.01, the "600金币" label, and an
        // order id that starts with the account id and '-'.
        string pay = Activity.Calls.Single(c => c.StartsWith("Pay("));
        Assert.Contains("|0.01|600金币|" + global::Player.LocalPlayer.accountid + "-", pay);
        Assert.Equal(100, Me.Gold);
        // An unpaid order records no purchase and shows no message.
        Assert.Empty(Me.PriceCounts);
        Assert.DoesNotContain("message:", Do("screen"));
    }

    /// <summary>The four packs are the same code with other amounts; one stands for them.</summary>
    [Fact]
    public void PaidFirstPackIsDoubleThenSingle()
    {
        Do("wait 2");
        Do("click ShopForm.Create");
        // Paid is set after the shop opens and before the click, so only this purchase is paid.
        Activity.Paid = true;
        Do("click ShopForm.Buy2");
        // The first purchase of the pack gives 2400. The second gives 1200, for 100 + 2400 + 1200
        // = 3700 in all.
        Assert.Contains("message: 您获得了2400金币！", Do("wait 1") + Do("screen"));
        Assert.Equal(100 + 2400, global::Player.LocalPlayer.gold);
        Do("click ShopForm.Buy2");
        Do("wait 1");
        Activity.Paid = false;
        Assert.Equal(100 + 3600, Me.Gold);
        Assert.Equal(100 + 3600, global::Player.LocalPlayer.gold);
        // Buy2's purchases are counted under the key "1".
        Assert.Equal(2, Me.PriceCounts["1"]);
    }

    [Fact]
    public void PaidOfflineGivesNoGold()
    {
        Do("wait 2");
        Do("click ShopForm.Create");
        Activity.Paid = true;
        // The payment succeeds but the network is off, so neither the server nor the local player
        // gains gold.
        Do("net off");
        Do("click ShopForm.Buy1");
        Do("wait 1");
        Do("net on");
        Activity.Paid = false;
        Assert.Equal(100, Me.Gold);
        Assert.Equal(100, global::Player.LocalPlayer.gold);
    }
}
