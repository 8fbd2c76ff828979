// The app start through the Player's scene: login by route 16, the stored player, cities, the BI report, offline.
using System.Globalization;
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

    /// <summary>Where the device writes a decimal comma, the cities and the player's place still read as written.</summary>
    [Fact]
    public void PositionsAreReadTheSameWhateverTheDevicesNumberFormat()
    {
        Do("wait 1");
        Account.XPos = 116.41f;
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Game.Build();
            Do("wait 1");
            Assert.Equal(new Vector2(116.41f, 39.90f), CityManager.FindCity("北京").Loaction);
            Assert.Equal(116.41f, global::Player.LocalPlayer.xpos);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AScoreUpdateLeavesTheLoadingOfAnotherRequestShown()
    {
        Do("wait 1");
        LoadingForm.Add();
        DataManager.RequestRefreshScore("5", null, null, null);
        Do("wait 0.5");
        Assert.True(LoadingForm.instance != null);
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
