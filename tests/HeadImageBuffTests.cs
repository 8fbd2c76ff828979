// HeadImageBuff: avatars fetched from the server stand-in are cached as PNG or JPEG and read back.
using System.IO;
using HexPlayer;
using UnityEngine;
using Xunit;

public class HeadImageBuffTests : GameTest
{
    [Theory]
    [InlineData("http://q.qlogo.example/qqapp/1/ABCD/100", "png")]
    [InlineData("http://wx.qlogo.example/mmopen/ABCD/0.jpg", "jpg")]
    public void SavedImageLoadsBack(string url, string ext)
    {
        // The download is started here and finished by the single engine step on the next line, so
        // `www` holds a texture before it is saved.
        WWW www = new WWW(url);
        EngineLoop.Step(Game.Frame);
        HeadImageBuff.SaveImage(url, www);
        Texture2D t = HeadImageBuff.LoadImage(url);
        Assert.True(File.Exists(Path.Combine(Data, "headImage", url.Replace("/", "").Replace(":", "").Replace(".", "") + "." + ext)));
        Assert.Equal(www.texture.width, t.width);
        Assert.Equal(www.texture.height, t.height);
    }

    [Fact]
    public void NothingCachedGivesNull()
    {
        // A URL that was never saved gives null, not an exception.
        Assert.Null(HeadImageBuff.LoadImage("http://q.qlogo.example/qqapp/1/NONE/100"));
    }
}
