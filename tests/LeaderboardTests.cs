// Leaderboards: LeaderboardForm fills the score list (route 6) and the win list (route 8) with a row per
// player from the server stand-in, head images for QQ/WX players, and the player's own rank.
using System.Collections.Generic;
using HexPlayer;
using HexServer;
using Xunit;

public class LeaderboardTests : GameTest
{
    /// <summary>
    /// These are accounts this test puts on the shared server. Dispose takes them off again, so
    /// later tests see only the server's own accounts.
    /// </summary>
    readonly List<Account> added = new List<Account>();

    /// <summary>
    /// The id goes to NewAccount as given, and null is allowed. Appending AccountId keeps each
    /// nickname distinct.
    /// </summary>
    Account Add(int loginType, string head, int score, int wins, string id = null)
    {
        Account a = Game.Server.NewAccount(id);
        a.Nickname = "高手" + a.AccountId;
        a.LoginType = loginType;
        a.HeadImg = head;
        a.Score = score;
        a.WinCount = wins;
        added.Add(a);
        return a;
    }

    public override void Dispose()
    {
        // Removal holds the lock on the Accounts collection, so it does not interleave with other
        // code that locks the same object.
        lock (Game.Server.Accounts)
        {
            foreach (Account a in added)
            {
                Game.Server.Accounts.Remove(a.AccountId);
            }
        }
        base.Dispose();
    }

    /// <summary>
    /// The default wait of "3" leaves time for the list request and the head images. The offline
    /// test passes "0.5" because nothing is answered there.
    /// </summary>
    LeaderboardForm Open(string wait = "3")
    {
        Do("click LeaderboardForm.Create");
        Do("wait " + wait);
        return (LeaderboardForm)Game.Newest(typeof(LeaderboardForm));
    }

    static void Row(PlayerDataItem row, string rank, string name, string score)
    {
        // The three texts are compared as one array, so a failure shows all of them together.
        Assert.Equal(new[] { rank, name, score }, new[] { row.Rank.text, row.Name.text, row.Score.text });
    }

    [Fact]
    public void ScoreAndWinListsShowARowPerPlayerWithHeadImages()
    {
        Do("wait 1");
        // The QQ account has the top score and the WX account the top win count, so each leads one
        // of the two lists.
        Account qq = Add(2, "http://qzapp.qlogo.cn/qzapp/app/QQTOP/0", 90000000, 0);
        Account wx = Add(1, "http://wx.qlogo.example/mmopen/WXTOP/0", 0, 90000000);
        // The list stops at 50 rows, so the expected count is the account count capped at 50. For
        // example, 12 accounts give 12 rows and 10,003 give 50.
        int rows = System.Math.Min(50, Game.Server.Accounts.Count);

        LeaderboardForm form = Open();
        Assert.True(form.Rank1.transform.parent.gameObject.activeSelf);
        Assert.False(form.Rank2.transform.parent.gameObject.activeSelf);
        Assert.Equal(rows, GeneralLeaderList.PlayerDataItems.Count);
        // Every row, whichever list it belongs to, hangs under the scroll content of Rank1.
        Assert.All(GeneralLeaderList.PlayerDataItems, r => Assert.Equal(form.Rank1.SR.content, r.transform.parent));
        Row(GeneralLeaderList.PlayerDataItems[0], "1", qq.Nickname, "90000000");
        Row(form.localPlayerInfo1, global::Player.LocalPlayer.scorerank.ToString(), global::Player.LocalPlayer.nickname, "0");
        // A width of 4 means the QQ head image was downloaded and set on the first row.
        Assert.Equal(4, GeneralLeaderList.PlayerDataItems[0].HeadImage.overrideSprite.texture.width);
        // The QQ head URL's trailing "/0" is requested as "/40", while the WX URL is requested
        // with "/64" (see the check after SelectMode2).
        Assert.Contains(Game.Server.Requests, r => r.EndsWith("/QQTOP/40"));

        // Mode 2 hides the score list, shows the win list, and refills the same PlayerDataItems.
        Do("click LeaderboardForm.SelectMode2");
        Do("wait 3");
        Assert.False(form.Rank1.transform.parent.gameObject.activeSelf);
        Assert.True(form.Rank2.transform.parent.gameObject.activeSelf);
        Assert.Equal(rows, GeneralLeaderList.PlayerDataItems.Count);
        Row(GeneralLeaderList.PlayerDataItems[0], "1", wx.Nickname, "90000000");
        Row(form.localPlayerInfo2, global::Player.LocalPlayer.wincountrank.ToString(), global::Player.LocalPlayer.nickname, "0");
        Assert.NotNull(GeneralLeaderList.PlayerDataItems[0].HeadImage.overrideSprite);
        Assert.Contains(Game.Server.Requests, r => r.EndsWith("/WXTOP/64"));

        // Switching back refills the rows with the score list, again led by the QQ account.
        Do("click LeaderboardForm.SelectMode1");
        Do("wait 3");
        Assert.True(form.Rank1.transform.parent.gameObject.activeSelf);
        Row(GeneralLeaderList.PlayerDataItems[0], "1", qq.Nickname, "90000000");
    }

    [Fact]
    public void RanksPastTenThousandShowAs9999Plus()
    {
        Do("wait 1");
        // These 10,000 accounts each score 1, all above the local player's 0. That pushes its rank
        // past 9999, which is shown as "9999+", while the rows still stop at 50.
        for (int i = 0; i < 10000; i++)
        {
            Add(0, "", 1, 0, "many" + i);
        }
        LeaderboardForm form = Open();
        Assert.Equal("9999+", form.localPlayerInfo1.Rank.text);
        Assert.Equal(50, GeneralLeaderList.PlayerDataItems.Count);
    }

    [Fact]
    public void NeverLoggedInAndOfflineShowsNotLoggedInAndNoRows()
    {
        // With the network off before the restart, the player never signs in. The rank then reads
        // "未登录", no rows are made, and the no-network message shows.
        Do("net off");
        Do("restart");
        LeaderboardForm form = Open("0.5");
        Assert.Equal("未登录", form.localPlayerInfo1.Rank.text);
        Assert.Empty(GeneralLeaderList.PlayerDataItems);
        Assert.Contains("message: 亲！您还没连接网络哦！", Do("screen"));
    }
}
