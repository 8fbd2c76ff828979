// The app start through the Player's scene: login by route 16, the stored player, cities, the BI report, offline.
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : BoardTest
{
    [Fact]
    public void LogsInAndKeepsTheAccountOnTheNextStart()
    {
        Do("wait 1");
        string id = global::Player.LocalAccountID;
        Assert.Equal(id, Account.AccountId);
        Assert.Contains("form StartUI: [" + Account.Nickname + "]", Do("screen"));
        Assert.NotNull(CityManager.FindCity("北京"));

        Account.Gold = 250;
        int accounts = Server.Accounts.Count;
        // Every test's start reports this machine's udid, so only this start's report is looked at.
        Server.Reports.Clear();
        Game.Build();
        Do("wait 1");
        string udid = GetSystemInfo.GetIMEI();
        Assert.Contains(Server.Reports, r => r["jsonString"].Contains("\"udid\":\"" + udid + "\"") && r["jsonString"].Contains("open_app"));
        Assert.Equal(id, global::Player.LocalAccountID);
        Assert.Equal(accounts, Server.Accounts.Count);
        Assert.Equal(250, PlayerPrefs.GetInt("gold"));
        Assert.Equal(250, global::Player.LocalPlayer.gold);
    }

    [Fact]
    public void OfflineTheLoginRetriesAndServerCallsSayTheNetworkIsMissing()
    {
        Server.Online = false;
        Game.Build();
        Mode1();
        Assert.Equal("", global::Player.LocalAccountID);
        // Buying a bin use needs the server (route 5).
        RubbishBin.BinCount = 0;
        Do("click RubbishBin.Click");
        Assert.Contains("message: 亲！您还没连接网络哦！", Do("screen"));
        Server.Online = true;
        Do("wait 0.5");
        Assert.True(Server.Accounts.ContainsKey(global::Player.LocalAccountID));
    }
}
