// Profile: UserInfoForm shows the player's data, edits name/gender/age (route 10) and Clear switches to
// a fresh local account (LoginLocal0, route 16).
using HexPlayer;
using HexServer;
using Xunit;

public class ProfileTests : GameTest
{
    public ProfileTests()
    {
        // Every test starts one second in, after startup has run.
        Do("wait 1");
    }

    /// <summary>
    /// This is read from the server on each access, so it follows any change of LocalAccountID,
    /// such as the one Clear makes.
    /// </summary>
    Account Account
    {
        get { return Game.Server.Accounts[global::Player.LocalAccountID]; }
    }

    UserInfoForm Open()
    {
        Do("click UserInfoForm.Create");
        Do("wait 0.5");
        return (UserInfoForm)Game.Newest(typeof(UserInfoForm));
    }

    static string Sex(UserInfoForm form)
    {
        // The result is the concatenated indices of the active gender objects. Exactly one active
        // object gives "0", "1" or "2", and none gives "".
        return (form.sex0.activeSelf ? "0" : "") + (form.sex1.activeSelf ? "1" : "") + (form.sex2.activeSelf ? "2" : "");
    }

    [Fact]
    public void EditingSendsTheNewDataAndRefreshesTheFormAndStartScreen()
    {
        string name = global::Player.LocalPlayer.nickname;
        UserInfoForm form = Open();
        // The ranks in between depend on the other accounts on the server.
        Assert.Matches(@"form UserInfoForm: \[未知\] .* \{" + name + @"\} \{0\}", Do("screen"));
        // The name field is read-only until GoEditMode.
        Assert.False(form.inputName.interactable);

        Do("click UserInfoForm.GoEditMode");
        // Edit mode makes the name editable, shows the complete button and hides the edit button.
        Assert.True(form.inputName.interactable && form.completeEditObj.activeSelf && !form.editObj.activeSelf);
        // left/right stop at the ends, ChangeSex goes round.
        Do("click UserInfoForm.left");
        // Starting from left already stopping at "0", three clicks on right go 0→1→2→2 and end at
        // "2".
        Assert.Equal("0", Sex(form));
        for (int i = 0; i < 3; i++)
        {
            Do("click UserInfoForm.right");
        }
        Assert.Equal("2", Sex(form));
        // From 2, ChangeSex wraps round: 2→0, then 0→1.
        Do("click UserInfoForm.ChangeSex");
        Do("click UserInfoForm.ChangeSex");
        Assert.Equal("1", Sex(form));
        Do("set UserInfoForm.inputName 小明");
        Do("set UserInfoForm.inputAge 12");
        // CompleteEdit sends the edit, and the half-second wait lets the server answer.
        Do("click UserInfoForm.CompleteEdit");
        Do("wait 0.5");

        // Gender 1 comes from ChangeSex, and age 12 is the text "12" parsed as a number.
        Assert.Equal(new object[] { "小明", 1, 12 }, new object[] { Account.Nickname, Account.Gender, Account.Age });
        string s = Do("screen");
        // The start screen shows the new name too, so the edit also refreshes StartUI.
        Assert.Contains("form StartUI: [小明]", s);
        Assert.Contains("{小明} {12}", s);
        // After completion the form is back in view mode and keeps gender 1.
        Assert.True(form.editObj.activeSelf && !form.inputName.interactable);
        Assert.Equal("1", Sex(form));

        // An age that is no number keeps the age; the rest of the edit is saved.
        Do("click UserInfoForm.GoEditMode");
        Do("set UserInfoForm.inputName 小红");
        // "十二" is not parsed as a number, so the saved age stays 12 while the new name is saved.
        Do("set UserInfoForm.inputAge 十二");
        Do("click UserInfoForm.CompleteEdit");
        Do("wait 0.5");
        Assert.Equal(new object[] { "小红", 12 }, new object[] { Account.Nickname, Account.Age });
        Assert.Contains("{小红} {12}", Do("screen"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClearLeavesASignedInAccountForAFreshLocalOne(bool signedIn)
    {
        // Signing in with WeChat first gives the local account an id different from the device's
        // account.
        if (signedIn)
        {
            Do("click UserLoginForm.Create");
            Do("click UserLoginForm.LoginWX");
            Do("wait 1");
        }
        // The id and name are taken before Clear so they can be compared with the account it
        // switches to.
        string id = global::Player.LocalAccountID;
        string name = global::Player.LocalPlayer.nickname;
        Open();
        Do("click UserInfoForm.Clear");
        Do("wait 1");

        // Clear closes UserInfoForm in both cases.
        Assert.Null(Game.Newest(typeof(UserInfoForm)));
        // A guest has only the device's account to go back to.
        Assert.Equal(signedIn, id != global::Player.LocalAccountID);
        Assert.Equal(signedIn, name != global::Player.LocalPlayer.nickname);
        // The account left afterwards has an empty UserId and is the device's own account, so
        // LocalAccountID equals MachineAccountID.
        Assert.Equal("", Account.UserId);
        Assert.Equal(global::Player.LocalAccountID, global::Player.MachineAccountID);
        Assert.Contains("form StartUI: [" + global::Player.LocalPlayer.nickname + "]", Do("screen"));
    }

    [Fact]
    public void OfflineTheEditIsKeptLocallyAndClearKeepsTheAccount()
    {
        string id = global::Player.LocalAccountID;
        UserInfoForm form = Open();
        // The network goes off only after the form is open, so the form itself was filled online.
        Do("net off");
        Do("click UserInfoForm.GoEditMode");
        Do("set UserInfoForm.inputName 离线");
        Do("click UserInfoForm.CompleteEdit");
        Do("wait 0.2");
        // The new name shows locally on StartUI, while the server account keeps the old one.
        Assert.Contains("form StartUI: [离线]", Do("screen"));
        Assert.NotEqual("离线", Account.Nickname);

        Do("click UserInfoForm.Clear");
        Do("wait 0.2");
        // Offline, Clear shows the no-network message, keeps the same account and leaves the form
        // open.
        Assert.Contains("message: 亲！您还没连接网络哦！", Do("screen"));
        Assert.Equal(id, global::Player.LocalAccountID);
        Assert.NotNull(Game.Newest(typeof(UserInfoForm)));
    }
}
