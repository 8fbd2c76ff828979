// ReceiveDataFromiOS's handlers that take no native call, on an iPhone build.
using System;
using System.Linq;
using HexPlayer;
using HexServer;
using UnityEngine;
using Xunit;

public class IosTests : IDisposable
{
    readonly string oldPlatform = Environment.GetEnvironmentVariable("HEX_PLATFORM");
    readonly string oldRedirect = Environment.GetEnvironmentVariable("HEX_WWW_REDIRECT");
    readonly GameServer server = new GameServer();

    public IosTests()
    {
        server.Start();
        Environment.SetEnvironmentVariable("HEX_PLATFORM", "IPhonePlayer");
        Environment.SetEnvironmentVariable("HEX_WWW_REDIRECT", server.Url);
        new Game().Build();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("HEX_PLATFORM", oldPlatform);
        Environment.SetEnvironmentVariable("HEX_WWW_REDIRECT", oldRedirect);
        EngineLoop.Reset();
        server.Stop();
    }

    [Fact]
    public void DeviceDataGoesToTheCollector()
    {
        new GameObject("iOS").AddComponent<ReceiveDataFromiOS>().ReceiveDateFromiOS("UDID-7|x|1080|1920|iPhone9,1|11.2");
        EngineLoop.Run(1, Game.Frame);
        string json = server.Reports.Select(r => r["jsonString"]).Single(j => j.Contains("UDID-7"));
        Assert.Contains("1080*1920", json);
        Assert.Contains("iPhone9,1", json);
        Assert.Contains("ios", json);
    }

    [Fact]
    public void WxAuthorizeLinksTheAccount()
    {
        ReceiveDataFromiOS.GetWxAuthorize();
        EngineLoop.Run(2, Game.Frame);
        Assert.Contains(server.Accounts.Values, a => a.LoginType == (int)global::Player.LoginType.WX && a.UserId.StartsWith("o"));
    }
}
