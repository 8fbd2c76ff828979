// Sign-in: UserLoginForm's WeChat and QQ sign-in through the Android activity stand-in, the WeChat
// OAuth stand-in and the server's link (route 2); LoginForm, PlayerInfoForm (its sign-in buttons too) and RankForm.
using System.Linq;
using HexPlayer;
using HexServer;
using Xunit;

public class SignInTests : GameTest
{
    public SignInTests()
    {
        Do("wait 1");
    }

    Account Account
    {
        get { return Game.Server.Accounts[global::Player.LocalAccountID]; }
    }

    /// <summary>
    /// The trailing '&amp;' keeps a route from matching a longer one: "route=1&amp;" does not match
    /// "route=11&amp;".
    /// </summary>
    bool Asked(string route)
    {
        return Game.Server.Requests.Any(r => r.Contains("route=" + route + "&"));
    }

    [Theory]
    [InlineData("LoginWX", global::Player.LoginType.WX, "微信玩家", "loginWX()")]
    [InlineData("LoginQQ", global::Player.LoginType.QQ, "QQ玩家", "logoutQQ()")]
    public void SigningInLinksTheUserAndTakesItsNameAndHeadImage(string button, global::Player.LoginType type, string name, string lastCall)
    {
        Do("click UserLoginForm.Create");
        Assert.Contains("form UserLoginForm: [" + global::Player.LocalPlayer.nickname + "]", Do("screen"));
        // Requests are cleared so Asked sees only what this sign-in sends.
        Game.Server.Requests.Clear();
        Do("click UserLoginForm." + button);
        Do("wait 1");

        // The last activity call is loginWX() for WeChat and logoutQQ() for QQ.
        Assert.Equal(lastCall, Activity.Calls.Last());
        Assert.True(Asked("2"));
        Assert.Equal(type, LoginManager.loginType);
        Assert.Equal((int)type, Account.LoginType);
        // The server account takes the same user id as the local player.
        Assert.Equal(global::Player.LocalPlayer.userid, Account.UserId);
        Assert.StartsWith(name, global::Player.LocalPlayer.nickname);
        Assert.Equal(1, (int)global::Player.LocalPlayer.gender);
        string s = Do("screen");
        Assert.Contains("form StartUI: [" + global::Player.LocalPlayer.nickname + "]", s);
        Assert.DoesNotContain("form UserLoginForm", s);
        // The downloaded head image is 4 pixels wide, and StartUI shows that same sprite.
        Assert.Equal(4, global::Player.LocalPlayer.headImage.texture.width);
        Assert.Same(global::Player.LocalPlayer.headImage, StartUI.instance.headImage.overrideSprite);
        // QQ fetches the profile through getQQUserInfo with the user id and a token. WeChat
        // fetches it with two HTTP requests, the OAuth token and then the user info.
        if (type == global::Player.LoginType.QQ)
        {
            Assert.Contains(Activity.Calls, c => c.StartsWith("getQQUserInfo(" + Account.UserId + ", qqtoken"));
        }
        else
        {
            Assert.Contains(Game.Server.Requests, r => r.Contains("/sns/oauth2/access_token?"));
            Assert.Contains(Game.Server.Requests, r => r.Contains("/sns/userinfo?"));
        }
    }

    [Theory]
    [InlineData("LoginWX")]
    [InlineData("LoginQQ")]
    public void ACancelledSignInChangesNothing(string button)
    {
        string id = global::Player.LocalAccountID;
        string name = global::Player.LocalPlayer.nickname;
        // LoginCancelled makes the sign-in report a cancel, so route 2 is never asked and the
        // login form stays open.
        Activity.LoginCancelled = true;
        Do("click UserLoginForm.Create");
        Game.Server.Requests.Clear();
        Do("click UserLoginForm." + button);
        Do("wait 1");
        Assert.False(Asked("2"));
        Assert.Equal(new[] { id, name, "" }, new[] { global::Player.LocalAccountID, global::Player.LocalPlayer.nickname, Account.UserId });
        Assert.Contains("form UserLoginForm", Do("screen"));
    }

    [Fact]
    public void LoginFormPlayerInfoFormAndRankFormAskTheServer()
    {
        // Gold is set only on the server, so seeing "gold 555" shows that LoginForm's QQ button
        // reads the server.
        Account.Gold = 555;
        Do("click LoginForm.Create");
        Do("click LoginForm.LoginQQ");
        Do("wait 0.5");
        Assert.Contains("gold 555", Do("screen"));

        Do("click LoginForm.LoginWX");
        Do("wait 0.5");
        // PlayerInfoForm opens with the nickname followed by two zeros.
        Assert.Contains("form PlayerInfoForm: [" + global::Player.LocalPlayer.nickname + "] [0] [0]", Do("screen"));
        // Its buttons sign in: the user is linked on the server and the form shows the new name.
        foreach (string button in new[] { "LoginWX", "LoginQQ" })
        {
            Game.Server.Requests.Clear();
            Do("click PlayerInfoForm." + button);
            Do("wait 1");
            Assert.True(Asked("2"));
            // Signing in asks only route 2, never the skin routes 11 or 12.
            Assert.False(Asked("11") || Asked("12"));
            Assert.Equal(button == "LoginWX" ? global::Player.LoginType.WX : global::Player.LoginType.QQ, LoginManager.loginType);
            Assert.Contains("form PlayerInfoForm: [" + global::Player.LocalPlayer.nickname + "]", Do("screen"));
        }

        Game.Server.Requests.Clear();
        // Opening RankForm asks route 8.
        Do("click PrefabManager.New RankForm");
        Do("wait 0.5");
        Assert.True(Asked("8"));
    }
}
