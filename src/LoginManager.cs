/*
 * Handles player login: a device account is logged in first, and it can then be linked to a WeChat
 * or QQ identity. For WeChat, GetWXToken exchanges an authorization code for a token,
 * getWXUserInfo reads the profile, and Link logs in locally before asking DataManager.RequestLink
 * to bind that profile. LoginWX or LoginQQ must run before Link, because they store the handler
 * that RequestLink finally calls. GetLocalPlayerData copies a successful login reply into the
 * shared Player.LocalPlayer and the saved account ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;

public class LoginManager : MonoBehaviour
{
    /// <summary>
    /// Set by Link and sent to the server as an int through RequestLink.
    /// </summary>
    public static Player.LoginType loginType;
    /// <summary>
    /// Token and openid from the last successful WeChat token exchange.
    /// </summary>
    static string access_token = null;
    static string openid = null;

    public static string WX_appid = "YOUR_WX_APPID";
    public static string WX_secret = "YOUR_WX_SECRET";

    /// <summary>
    /// Holds the handler from the latest LoginWX or LoginQQ call. A later call replaces it, and it
    /// is never cleared.
    /// </summary>
    static System.Action<DataArgs> loginCallBcak;

    /// <summary>
    /// True once the local player has a third-party userid, which GetLocalPlayerData copies in from
    /// a login reply.
    /// </summary>
    public static bool isLink
    {
        get
        {
            return !string.IsNullOrEmpty(Player.LocalPlayer.userid);
        }
    }
    /// <summary>
    /// Makes a GameObject whose only job is to host one coroutine.
    /// </summary>
    public static LoginManager CreateRequest()
    {
        LoginManager dm = new GameObject("DataRequest").AddComponent<LoginManager>();
        return dm;
    }

    //------------------------------------------- WX
    public static void GetWXToken(string code)
    {
        // Standard OAuth authorization-code exchange: the code from the client login plus the app
        // id and secret.
        string GetTokenUrl = "https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + WX_appid + "&secret=" + WX_secret + "&code=" + code + "&grant_type=authorization_code";
        Debug.Log("GetTokenUrl : " + GetTokenUrl);
        LoginManager dm = CreateRequest();
        dm.StartCoroutine(dm.getWXToken(GetTokenUrl));
    }

    IEnumerator getWXToken(string url)
    {
        WWW www = new WWW(url);
        // Yields the WWW itself, so unlike DataManager requests there is no timeout here.
        yield return www;
        Debug.Log(www.text);
        Dictionary<string, System.Object> data = Json.Deserialize(www.text) as Dictionary<string, System.Object>;
        System.Object errcode = null;
        // An error reply is only logged; the chain stops here and loginCallBcak is never called.
        if (data.TryGetValue("errcode", out errcode))
        {
            Debug.Log(errcode.ToString());
        }
        else
        {
            access_token = data["access_token"].ToString();
            openid = data["openid"].ToString();
            GetWXUserInfo(access_token, openid);
        }
    }

    public static void GetWXUserInfo(string access_token, string openid)
    {
        string GetUserInfoUrl = "https://api.weixin.qq.com/sns/userinfo?access_token=" + access_token + "&openid=" + openid;
        LoginManager dm = CreateRequest();
        dm.StartCoroutine(dm.getWXUserInfo(GetUserInfoUrl));
    }

    IEnumerator getWXUserInfo(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Debug.Log(www.text);
        Dictionary<string, System.Object> data = Json.Deserialize(www.text) as Dictionary<string, System.Object>;
        Dictionary<string, string> userInfo = new Dictionary<string, string>();
        userInfo.Add("userid", data["openid"].ToString());
        userInfo.Add("nickname", data["nickname"].ToString());
        userInfo.Add("headimg", data["headimgurl"].ToString());

        // The sex values "1" and "2" pass through unchanged; anything else becomes "0".
        switch (data["sex"].ToString())
        {
            case "1":
                userInfo.Add("gender", "1");
                break;
            case "2":
                userInfo.Add("gender", "2");
                break;
            default:
                userInfo.Add("gender", "0");
                break;
        }

        Link(userInfo, Player.LoginType.WX);
    }

    public static void LoginWX(System.Action<DataArgs> cb)
    {
        // Stored so Link can later hand it to RequestLink.
        loginCallBcak = cb;
        LORVOTEC.LoginWX();
    }

    //------------------------------ QQ
    public static void LoginQQ(System.Action<DataArgs> cb)
    {
        loginCallBcak = cb;
        LORVOTEC.LoginQQ();
    }

    public static void Link(Dictionary<string, string> userInfo, Player.LoginType type)
    {
        loginType = type;

        // The device account must be logged in first, because RequestLink reads
        // Player.LocalPlayer.accountid, which GetLocalPlayerData sets.
        LoginLocal(da =>
        {
            if (da.status == "0")
            {
                GetLocalPlayerData(da);

                CityManager.GetAddress();
                // Only the nickname is escaped with S2U8; userid, gender and headimg are sent as
                // given.
                DataManager.RequestLink((int)loginType, userInfo["userid"],
                     DataManager.S2U8(userInfo["nickname"]), userInfo["gender"], userInfo["headimg"], loginCallBcak);
            }
            else if (da.status == "-14")
            {
                // "-14" means the server rejects this client version; the delegate given to the
                // tip quits the app. Any other failing status does nothing here, and loginCallBcak
                // is not called.
                TipForm.Create().Set("你的版本太低了，更新了再来吧",
                      delegate
                      {
                          Application.Quit();
                      }
                      );
            }
        });
    }

    /// <summary>
    /// Logs in with the saved account id, falls back to the machine account id and then to none. It
    /// uploads the local nickname, gender, age, score, skin and popstar as strings, so a gender
    /// value of 2 is sent as "2".
    /// </summary>
    public static void LoginLocal(System.Action<DataArgs> cb)
    {
        if (string.IsNullOrEmpty(Player.LocalAccountID))
        {
            if (string.IsNullOrEmpty(Player.MachineAccountID))
            {
                DataManager.RequestLogin(null,
                                         DataManager.S2U8(Player.LocalPlayer.nickname),
                                         ((int)Player.LocalPlayer.gender + string.Empty),
                                         Player.LocalPlayer.age + string.Empty,
                                         Player.LocalPlayer.score + string.Empty,
                                         Player.LocalPlayer.selectskin + string.Empty,
                                         Player.LocalPlayer.popstar + string.Empty,
                                         cb);
            }
            else
            {
                DataManager.RequestLogin(Player.MachineAccountID,
                                         DataManager.S2U8(Player.LocalPlayer.nickname),
                                         ((int)Player.LocalPlayer.gender + string.Empty),
                                         Player.LocalPlayer.age + string.Empty,
                                         Player.LocalPlayer.score + string.Empty,
                                         Player.LocalPlayer.selectskin + string.Empty,
                                         Player.LocalPlayer.popstar + string.Empty,
                                         cb);
            }
        }
        else
        {
            DataManager.RequestLogin(Player.LocalAccountID,
                                     DataManager.S2U8(Player.LocalPlayer.nickname),
                                     ((int)Player.LocalPlayer.gender + string.Empty),
                                     Player.LocalPlayer.age + string.Empty,
                                     Player.LocalPlayer.score + string.Empty,
                                     Player.LocalPlayer.selectskin + string.Empty,
                                     Player.LocalPlayer.popstar + string.Empty,
                                     cb);
        }
    }

    /// <summary>
    /// Uses the same account choice as LoginLocal, but only a brand-new device sends profile data,
    /// and that data is just a random nickname. A known account sends only its id, and every other
    /// field goes out empty.
    /// </summary>
    public static void LoginLocal0(System.Action<DataArgs> cb)
    {
        if (string.IsNullOrEmpty(Player.LocalAccountID))
        {
            if (string.IsNullOrEmpty(Player.MachineAccountID))
            {
                Player.LocalPlayer.nickname = NameManager.GetRandomName();
                DataManager.RequestLogin(null,
                                         DataManager.S2U8(Player.LocalPlayer.nickname),
                                         null, null, null, null, null, cb);
            }
            else
            {
                DataManager.RequestLogin(Player.MachineAccountID,
                                         null, null, null, null, null, null, cb);
            }
        }
        else
        {
            DataManager.RequestLogin(Player.LocalAccountID,
                                     null, null, null, null, null, null, cb);
        }
    }

    //--------------------------------- 清楚账号 获取数据
    public static void GetLocalPlayerData(DataArgs da)
    {
        // Switching to a different account clears the locally stored war records, war scores and
        // grid data so they do not carry over to it.
        if (Player.LocalAccountID != da.accountid)
        {
            Global.ClearWarRecord();
            Global.ClearWarScore();
            Grid.ClearGridData();
        }

        Player.LocalAccountID = da.accountid;
        // An unlinked account, one with no userid, is remembered as the machine account. When a
        // linked login returns the account that was the machine account, that id is dropped.
        if (string.IsNullOrEmpty(da.userid))
        {
            Player.MachineAccountID = da.accountid;
        }
        else if (Player.MachineAccountID == da.accountid)
        {
            Player.MachineAccountID = null;
        }
        // Overwrites LocalPlayer with the reply, so da must be fully filled, as RequestLogin and
        // RequestLink do; otherwise null reference fields wipe existing values.
        DataManager.Data2Player(da, Player.LocalPlayer);
        Player.LocalPlayer.GetHeadImage(null);
        if (StartUI.instance != null)
        {
            StartUI.instance.Refresh();
        }
		Debug.Log(da.headimg);

        SkinManager.ChangeSkin(Player.LocalPlayer.skinType, false);
        // recordScore is reset to the score just received.
        Player.LocalPlayer.recordScore = Player.LocalPlayer.score;
    }
}
