// Ads (banner by mode, interstitials after game over, video reward with its daily limit, AdsMogoDemo) and
// the analytics events the code sends.
using System.Linq;
using HexPlayer;
using HexServer;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// This is the server-side record of the local player, so the tests can check counts and gold
    /// on the server as well as on the client.
    /// </summary>
    Account Me
    {
        get { return Game.Server.Accounts[global::Player.LocalPlayer.accountid]; }
    }

    /// <summary>
    /// Only the banner and interstitial calls are kept, in the order they were made, so other
    /// activity calls cannot shift the sequence being compared.
    /// </summary>
    string[] Ads()
    {
        return Activity.Calls.Where(c => c.StartsWith("ShowBanner") || c.StartsWith("ShowInsert")).ToArray();
    }

    [Fact]
    public void BannerFollowsTheModeAndInterstitialsFollowGameOver()
    {
        Do("wait 2");
        Do("click StartUI.Mode1");
        Do("click GameControl.GameOver1");
        Do("wait 3");
        Do("click TryAgainForm.TryAgain");
        Do("wait 2");
        Do("click GameControl.ReturnMenu");
        Do("click StartUI.Mode2");
        Do("wait 5");
        // The exact order is checked: the banner is switched on and off twice, and the
        // interstitial once, around the game over and the return to the menu.
        Assert.Equal(new[] { "ShowBanner(True)", "ShowBanner(False)", "ShowInsert(True)", "ShowInsert(False)", "ShowBanner(True)", "ShowBanner(False)" }, Ads());
    }

    [Fact]
    public void VideoRewardRunsCountsAndStopsAtTen()
    {
        Do("wait 2");
        // The server and the client both start at 8 with a limit of 10, so of three requests only
        // the first two may pay out (8→9→10), and the third must be refused.
        Me.VideoCount = 8;
        global::Player.LocalPlayer.videocount = 8;
        int rewards = 0;
        for (int i = 0; i < 3; i++)
        {
            global::Player.LocalPlayer.PlayerVideo(() => rewards++);
            // Each request gets half a second of game time before the next one, so its reward and
            // count update are finished by then.
            Do("wait 0.5");
        }
        Assert.Equal(2, rewards);
        Assert.Equal(10, Me.VideoCount);
        Assert.Equal(10, global::Player.LocalPlayer.videocount);
        // Each granted video shows up as one ShowInsert(True); the refused third request adds
        // none.
        Assert.Equal(2, Activity.Calls.Count(c => c == "ShowInsert(True)"));
        Assert.Contains("message: 今日广告已达上限", Do("screen"));
    }

    [Fact]
    public void VideoOfflineGivesNothing()
    {
        Do("wait 2");
        int rewards = 0;
        Do("net off");
        global::Player.LocalPlayer.PlayerVideo(() => rewards++);
        // The output of the wait and the screen dump are joined so that the message is found
        // whether it was printed during the wait or is still shown.
        string screen = Do("wait 0.5") + Do("screen");
        // The network is restored before the asserts so that a failing assert does not leave it
        // off.
        Do("net on");
        Assert.Contains("message: 亲！您还没连接网络哦！", screen);
        Assert.Equal(0, rewards);
        Assert.Equal(0, global::Player.LocalPlayer.videocount);
        Assert.Equal(0, Me.VideoCount);
    }

    [Fact]
    public void AndroidVideoOnlyKeepsItsAction()
    {
        Do("wait 2");
        int rewards = 0;
        System.Action todo = () => rewards++;
        // The Android path only stores the action: clicking PlayVideo must not run it, the bridge
        // must hold that same delegate instance, and the completion event is logged anyway.
        LORVOTEC.PrepareVideo(null, todo);
        Do("click LORVOTEC.PlayVideo");
        Assert.Equal(0, rewards);
        Assert.Same(todo, LORVOTEC_Android.finishVideoCallBack);
        Assert.Contains("TalkingDataGA.OnEvent CompletedPlayVIDEO", AnalyticsLog.Events);
    }

    [Fact]
    public void AdsMogoDemoSetsUpItsAdsOnStart()
    {
        Do("wait 2");
        // The object is named AdsMogo because the UnitySendMessage below finds its receiver by
        // that name; the short wait lets Start run.
        new GameObject("AdsMogo").AddComponent<AdsMogoDemo>();
        Do("wait 0.1");
        Do("click AdsMogoDemo.PlayInterstitial");
        EngineLoop.UnitySendMessage("AdsMogo", "onAdsMogoReceiveAd", "");
        Do("wait 0.1");
        // Calls from before the first addBannerAd are skipped, so the calls made during earlier
        // game startup do not matter.
        Assert.Equal(new[] { "addBannerAd(YOUR_ADSMOGO_APP_ID, isBottom)", "initInterstitialAd(YOUR_ADSMOGO_APP_ID)", "showInterstitialAd()",
            "showAndroidLog(Uniy Demo onAdsMogoReceiveAd)" }, Activity.Calls.Skip(Activity.Calls.IndexOf("addBannerAd(YOUR_ADSMOGO_APP_ID, isBottom)")));
    }

    [Fact]
    public void AnalyticsGetModesSharesAndPurchases()
    {
        Do("wait 2");
        Do("click StartUI.Mode1");
        Do("click GameControl.GameOver1");
        Do("wait 3");
        Do("click TryAgainForm.Share");
        Do("click TryAgainForm.BackHome");
        Do("click StartUI.Mode2");
        // The next click needs OverScoreForm, so 130 seconds of game time must be enough for mode
        // 2 to end.
        Do("wait 130");
        Do("click OverScoreForm.CloseAndCreate");
        // The gold is set on the server account before the skin form opens, so that the Buy click
        // has funds.
        Me.Gold = 600;
        Do("click ChooseSkinForm.Create");
        Do("wait 1");
        Do("click ChooseSkinForm.Right");
        Do("wait 1");
        Do("click ChooseSkinForm.Buy");
        // Quit comes before the check, so the events sent on quitting are included.
        Do("quit");
        string[] expected =
        {
            "Umeng.Analytics.EventBegin Mode1", "TDGAMission.OnBegin Mode1", "Umeng.Analytics.Event StartShare", "TalkingDataGA.OnEvent StartShare",
            "Umeng.Analytics.Event JDMS_FXAN", "TalkingDataGA.OnEvent JDMS_FXAN", "Umeng.Analytics.EventBegin Mode2", "TDGAMission.OnBegin Mode2",
            "Umeng.Analytics.EventEnd Mode2", "Umeng.Analytics.Event PFGM_MS", "TalkingDataGA.OnEvent PFGM_MS",
            "Umeng.Analytics.EventEnd Mode2", "TDGAMission.OnCompleted Mode2",
        };
        // Other events may come in between, but the expected ones must appear in this order and
        // this number of times, including EventEnd Mode2 twice.
        Assert.Equal(expected, AnalyticsLog.Events.Where(e => expected.Contains(e)).ToArray());
    }
}
