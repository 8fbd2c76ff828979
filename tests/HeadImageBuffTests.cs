// HeadImageBuff: avatars fetched from the server stand-in are cached as PNG or JPEG and read back.
using System;
using System.IO;
using HexPlayer;
using HexServer;
using UnityEngine;
using Xunit;

public class HeadImageBuffTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "hexhead-" + Guid.NewGuid().ToString("N"));
    readonly string oldData = Environment.GetEnvironmentVariable("HEX_DATA");
    readonly string oldRedirect = Environment.GetEnvironmentVariable("HEX_WWW_REDIRECT");
    readonly GameServer server = new GameServer();

    public HeadImageBuffTests()
    {
        server.Start();
        Environment.SetEnvironmentVariable("HEX_DATA", data);
        Environment.SetEnvironmentVariable("HEX_WWW_REDIRECT", server.Url);
        // A fresh app start: HeadImageBuff.basePath is read again from the new persistentDataPath.
        new Game().Build();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("HEX_DATA", oldData);
        Environment.SetEnvironmentVariable("HEX_WWW_REDIRECT", oldRedirect);
        EngineLoop.Reset();
        server.Stop();
        Directory.Delete(data, true);
    }

    [Theory]
    [InlineData("http://q.qlogo.example/qqapp/1/ABCD/100", "png")]
    [InlineData("http://wx.qlogo.example/mmopen/ABCD/0.jpg", "jpg")]
    public void SavedImageLoadsBack(string url, string ext)
    {
        WWW www = new WWW(url);
        for (int i = 0; i < 300 && !www.isDone; i++)
        {
            EngineLoop.Step(Game.Frame);
        }
        HeadImageBuff.SaveImage(url, www);
        Texture2D t = HeadImageBuff.LoadImage(url);
        Assert.True(File.Exists(Path.Combine(data, "headImage", url.Replace("/", "").Replace(":", "").Replace(".", "") + "." + ext)));
        Assert.Equal(www.texture.width, t.width);
        Assert.Equal(www.texture.height, t.height);
    }

    [Fact]
    public void NothingCachedGivesNull()
    {
        Assert.Null(HeadImageBuff.LoadImage("http://q.qlogo.example/qqapp/1/NONE/100"));
    }
}
