// Share for gold: the result forms' Share, ShareForm, ShareInfoForm (copy and icon share).
using System.IO;
using System.Linq;
using HexPlayer;
using HexServer;
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
    /// <summary>
    /// This is looked up by LocalPlayer.accountid on each access, so it always reads the server's
    /// current values.
    /// </summary>
    Account Me
    {
        get { return Game.Server.Accounts[global::Player.LocalPlayer.accountid]; }
    }

    /// <summary>
    /// Waits out startup, starts mode 1, ends the round at once, then waits for the result form to
    /// appear.
    /// </summary>
    void GameOver1()
    {
        Do("wait 2");
        Do("click StartUI.Mode1");
        Do("click GameControl.GameOver1");
        Do("wait 3");
    }

    [Fact]
    public void ResultShareGivesGoldOnceAndCounts()
    {
        GameOver1();
        // The result form offers +30. Starting gold is 100, so a successful share gives 130.
        Assert.Contains("form TryAgainForm: [+30]", Do("screen"));
        Do("click TryAgainForm.Share");
        Do("wait 1");
        // The share image is written under the Data directory before the share call.
        Assert.True(File.Exists(Global.ShareImageName));
        Assert.StartsWith(Data, Global.ShareImageName);
        // setShareContent is called with kind 4, the game title and the image path, and share() is
        // the last activity call.
        Assert.Contains(Activity.Calls, c => c.StartsWith("setShareContent(4, 六角拼拼") && c.Contains(Global.ShareImageName));
        Assert.Equal("share()", Activity.Calls.Last());
        Assert.Equal(130, global::Player.LocalPlayer.gold);
        Assert.Equal(130, Me.Gold);
        // PicShareCount on the server counts shares that were paid out.
        Assert.Equal(1, Me.PicShareCount);
        Assert.Contains("TalkingDataGA.OnEvent JDMS_FXAN", AnalyticsLog.Events);

        // A second share of the same result gives nothing more.
        Do("click TryAgainForm.Share");
        Do("wait 1");
        Assert.Equal(130, Me.Gold);
        Assert.Equal(1, Me.PicShareCount);
        // The repeat share writes no new image: there is still exactly one share*.png.
        Assert.Single(Directory.GetFiles(Data, "share*.png"));
    }

    [Theory]
    [InlineData("onCancel", true)]
    [InlineData("onResult", false)]
    public void NoGoldWithoutASuccessfulShare(string result, bool online)
    {
        GameOver1();
        // ShareResult sets what the activity reports back. A cancel while online and a result
        // while offline both leave gold at 100 and the count at 0.
        Activity.ShareResult = result;
        Do(online ? "net on" : "net off");
        Do("click TryAgainForm.Share");
        Do("wait 1");
        Do("net on");
        Assert.Equal(100, Me.Gold);
        Assert.Equal(0, Me.PicShareCount);
    }

    [Fact]
    public void VersusShareAfterALossHasNoWinLineAndTheRewardDrops()
    {
        Do("wait 2");
        // Server and local counts are both set to 1, so the first-share reward counts as used. The
        // versus result then offers +20, and the count goes to 2.
        Me.PicShareCount = 1;
        global::Player.LocalPlayer.picsharecount = 1;
        Do("click StartUI.Mode2");
        // 130 seconds lets the versus round run to its end.
        Do("wait 130");
        Assert.Contains("form OverScoreForm: [+20]", Do("screen"));
        Do("click OverScoreForm.Share");
        Do("wait 1");
        // The computer won: the text has no win line.
        string share = Assert.Single(Activity.Calls, c => c.StartsWith("setShareContent(4, 六角拼拼, "));
        Assert.DoesNotContain("我击败了", share);
        // 100 + 20 = 120.
        Assert.Equal(120, Me.Gold);
        Assert.Equal(2, Me.PicShareCount);
    }

    [Fact]
    public void ShareFormOpensTryAgainWithTheGold()
    {
        Do("wait 2");
        Do("click StartUI.Mode1");
        // ShareForm is opened over a mode-1 round. Sharing from it closes it and opens
        // TryAgainForm already marked as shared, with gold at 130.
        Do("click ShareForm.Create");
        Do("wait 1");
        Do("click ShareForm.Share");
        Do("wait 2");
        string screen = Do("screen");
        Assert.DoesNotContain("form ShareForm", screen);
        Assert.Contains("form TryAgainForm", screen);
        Assert.True(TryAgainForm.instance.isShared);
        Assert.Equal(130, Me.Gold);
    }

    [Fact]
    public void ShareInfoShowsTheUrlAndGoldCopiesAndShares()
    {
        Do("wait 2");
        // The share gold values are set on the server before the form opens. The form shows the
        // URL, then the total 70, then 20.
        Me.ShareGold = 20;
        Me.ShareTotalGold = 70;
        Do("click ChooseSkinForm.Create");
        Do("click ChooseSkinForm.Share");
        Do("wait 1");
        string url = DataManager.GetShareUrl();
        Assert.Contains("form ShareInfoForm: [" + url + "] [70] [20]", Do("screen"));
        // The copy message is looked for in both the click's output and the next screen, so it
        // passes wherever it appears.
        Assert.Contains("message: 已复制", Do("click ShareInfoForm.Copy") + Do("screen"));
        Assert.Equal(url, Activity.Clipboard);
        Do("click ShareInfoForm.Share");
        Do("wait 1");
        // The icon is written to persistentDataPath. The share call uses kind 5 and ends with the
        // icon path and the URL.
        string icon = Application.persistentDataPath + "/icon.png";
        Assert.True(File.Exists(icon));
        Assert.Contains(Activity.Calls, c => c.StartsWith("setShareContent(5, ") && c.EndsWith(icon + ", " + url + ")"));
        Assert.Contains("TalkingDataGA.OnEvent FXDJB_FXCG", AnalyticsLog.Events);
    }
}
