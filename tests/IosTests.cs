// ReceiveDataFromiOS's handlers that take no native call, on an iPhone build.
using System.Linq;
using HexPlayer;
using UnityEngine;
using Xunit;

public class IosTests : GameTest
{
    /// <summary>
    /// GameTest is given "IPhonePlayer", so the game runs as an iPhone build.
    /// </summary>
    public IosTests() : base("IPhonePlayer")
    {
    }

    [Fact]
    public void DeviceDataGoesToTheCollector()
    {
        // The message is split on '|'. The test expects the third and fourth fields to reach the
        // report as "1080*1920", the fifth as the model, and the platform as "ios".
        new GameObject("iOS").AddComponent<ReceiveDataFromiOS>().ReceiveDateFromiOS("UDID-7|x|1080|1920|iPhone9,1|11.2");
        EngineLoop.Run(1, Game.Frame);
        // Single fails the test if no report, or more than one, carries this UDID.
        string json = Game.Server.Reports.Select(r => r["jsonString"]).Single(j => j.Contains("UDID-7"));
        Assert.Contains("1080*1920", json);
        Assert.Contains("iPhone9,1", json);
        Assert.Contains("ios", json);
    }

    [Fact]
    public void WxAuthorizeLinksTheAccount()
    {
        ReceiveDataFromiOS.GetWxAuthorize();
        // Two engine runs let the authorization reach the server's account before it is read.
        EngineLoop.Run(2, Game.Frame);
        HexServer.Account a = Game.Server.Accounts[global::Player.LocalAccountID];
        Assert.Equal((int)global::Player.LoginType.WX, a.LoginType);
        Assert.StartsWith("o", a.UserId);
    }
}
