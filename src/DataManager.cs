/*
 * Sends the game's HTTP API calls and turns the JSON replies into DataArgs and Player values. Each
 * static Request method creates a throwaway GameObject carrying a DataManager and stores the
 * caller's handler in dataCallBack. It then installs a requestCallBack lambda that copies the
 * fields its route returns out of the parsed dictionary, and starts the requestURL coroutine. The
 * coroutine waits up to three seconds, parses the reply and calls requestCallBack, which fills the
 * DataArgs, runs Data2Player and passes the result on to dataCallBack whatever the status. The
 * GameObject destroys itself when the coroutine ends, so each instance made by the Request methods
 * serves one request.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using MiniJSON;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by each Request method to the lambda that parses that route's reply. It is assigned
    /// rather than added, so only one parser is active per instance; requestURL calls it on success
    /// and on some failures.
    /// </summary>
    public System.Action<DataArgs> requestCallBack;
    /// <summary>
    /// The caller's handler, added by CreateRequest. It is reached only through requestCallBack and
    /// receives the DataArgs whether or not status is "0", so handlers must check status
    /// themselves.
    /// </summary>
    public System.Action<DataArgs> dataCallBack;

    //获得数据
    public static Player Data2Player(DataArgs da, Player p)
    {
        // Reference fields are copied even when null, so a partial reply such as a score refresh
        // sets userid, nickname, headimg and city to null on the target Player.
        p.accountid = da.accountid;
        p.userid = da.userid;
        p.nickname = da.nickname;
        p.headimg = da.headimg;
        p.city = da.city;

        // Numeric fields are parsed only when present, so a missing one keeps the Player's current
        // value; a present but non-numeric string makes int.Parse throw.
        if (da.score != null) p.score = int.Parse(da.score);
        if (da.popstar != null) p.popstar = int.Parse(da.popstar);
        if (da.timescore != null) p.timescore = int.Parse(da.timescore);
        if (da.gold != null) p.gold = int.Parse(da.gold);
        // Gender arrives as a number string, for example "2", and is cast to the GenderType with
        // value 2.
        if (da.gender != null) p.gender = (Player.GenderType)int.Parse(da.gender);
        if (da.age != null) p.age = int.Parse(da.age);
        if (da.wincount != null) p.wincount = int.Parse(da.wincount);
        if (da.status != null) p.status = int.Parse(da.status);

        if (da.scorerank != null) p.scorerank = int.Parse(da.scorerank);
        if (da.wincountrank != null) p.wincountrank = int.Parse(da.wincountrank);
        if (da.route != null) p.route = int.Parse(da.route);
        // Invariant culture makes "1.5" parse as 1.5 even on devices whose locale writes decimals
        // with a comma.
        if (da.xpos != null) p.xpos = float.Parse(da.xpos, System.Globalization.CultureInfo.InvariantCulture);
        if (da.ypos != null) p.ypos = float.Parse(da.ypos, System.Globalization.CultureInfo.InvariantCulture);
        if (da.skinlist != null) p.skinlist = int.Parse(da.skinlist);
        if (da.selectskin != null) p.selectskin = int.Parse(da.selectskin);
        if (da.picsharecount != null) p.picsharecount = int.Parse(da.picsharecount);
        if (da.videocount != null) p.videocount = int.Parse(da.videocount);
        // Returns the same Player that was passed in, after updating it in place.
        return p;
    }

    /// <summary>
    /// Every endpoint shares one base address and is picked by the route number; callers append
    /// their own parameters with "&amp;", e.g. GetUrl(6) + "&amp;accountid=" + id.
    /// </summary>
    public static string GetUrl(int route)
    {
        return "http://api.hexgame.example:8001/hex/?route=" + route;
    }

    IEnumerator requestURL(string url)
    {
        // Routes 3 and 16 run without the loading overlay or URL logging. The trailing "&" in each
        // check keeps "route=3" from also matching route 30, so every URL must have a parameter
        // after its route for these checks to work.
        bool showLoading = !url.Contains("route=3&") && !url.Contains("route=16&");
        if (showLoading)
        {
            Debug.Log(url);
            // Each Add here is balanced by LoadingForm.Sub at the end, guarded by the same flag.
            LoadingForm.Add();
        }
        // The budget is counted down with Time.deltaTime, so it measures scaled game time frame by
        // frame rather than wall-clock time; a request still pending after about 3 seconds is
        // abandoned.
        float time = 3f;//网络请求超时最大时间
        WWW www = new WWW(url);
        bool isTimeOut = false; //连接是否超时  
        // Polls once per frame instead of yielding the WWW, so the timeout can be checked between
        // frames.
        while (!isTimeOut && !www.isDone)
        {
            yield return 1; //协程挂起
            if ((time -= Time.deltaTime) < 0){
                isTimeOut = true;  
            }
        }
        // A timed-out request takes the same path as a network error, even if the server would
        // still answer later.
        if (!isTimeOut && www.error == null)
        {
            Debug.Log(www.text);
            Debug.Log(Json.Deserialize(www.text));
            // The reply must be a JSON object with a "status" key. Its value is kept as a string,
            // so 0 becomes "0", and the whole dictionary is kept in Data for the route's parser.
            Dictionary<string, System.Object> data = Json.Deserialize(www.text) as Dictionary<string, System.Object>;
            Debug.Log("status = " + data["status"]);
            DataArgs da = new DataArgs();
            da.status = data["status"].ToString();
            da.Data = data;
            if (requestCallBack != null) requestCallBack(da);
        }
        else
        {
            // A failed route-16 login reports the local status "-999" and skips the offline
            // handling below, leaving the outcome to the caller.
            if (url.Contains("route=16&"))
            {
                DataArgs da = new DataArgs();
                da.status = "-999";
                if (requestCallBack != null) requestCallBack(da);
            }
            else
            {
                Global.waitLogin();
                // Routes 6, 8, 10 and 12 report failure as status "-111". Every other route except
                // 16 gets no callback at all on failure, so its handler never runs.
                if (url.Contains("route=6&")||url.Contains("route=8&")||url.Contains("route=10&") || url.Contains("route=12&"))
                {
                    DataArgs da = new DataArgs();
                    da.status = "-111";
                    if (requestCallBack != null) requestCallBack(da);
                }

                // The no-network message is not shown for routes 3, 10 and 12.
                if (!url.Contains("route=3&") && !url.Contains("route=10&") && !url.Contains("route=12&"))
                {
                    TagText.Create().Set("亲！您还没连接网络哦！");
                }
            }
        }
        // Unity defers Destroy to the end of the frame, so the Sub call below still runs before
        // the object goes away.
        Destroy(this.gameObject);
        if (showLoading)
        {
            LoadingForm.Sub();
        }
    }

    /// <summary>
    /// The coroutine belongs to this component, so it stops if this GameObject is destroyed before
    /// the request finishes.
    /// </summary>
    public void RequestURL(string url)
    {
        StartCoroutine(requestURL(url));
    }

    /// <summary>
    /// Makes a fresh GameObject named "DataRequest" for every call; requestURL destroys it when the
    /// request finishes.
    /// </summary>
    public static DataManager CreateRequest(System.Action<DataArgs> dcb)
    {
        DataManager dm = new GameObject("DataRequest").AddComponent<DataManager>();
        dm.dataCallBack += dcb;
        return dm;
    }

    public static string S2U8(string s)
    {
        if (s == null) return null;
        string t = null;
        foreach (var b in s)
        {
            t += @"\u" + ((int)b).ToString("x4");
        }
        return WWW.EscapeURL(t);
    }

    public static string Md5Sum(string input)
    {
        return input;
    }

    /// <summary>
    /// Turns a server status code into a Chinese message for the player. Codes "-4" to "-13" have
    /// their own text; anything else, including "0" and the local codes "-999" and "-111", falls to
    /// the generic data-error text.
    /// </summary>
    public static string GetErrorInfo(string result)
    {
        switch (result)
        {
            case "-4":
                return "账号为空！";
            case "-5":
                return "密码为空！";
            case "-6":
                return "验证码已过期，请重新获取！";
            case "-7":
                return "验证码错误！";
            case "-8":
                return "密码错误！";
            case "-9":
                return "账号不存在！";
            case "-10":
                return "账号已被锁定，请稍候尝试！";
            case "-11":
                return "账号已存在！";
            case "-12":
                return "没有数据！";
            case "-13":
                return "没有获取验证码！";
            default:
                return "数据错误！";
        }
    }

    /// <summary>
    /// Route 1 login with only an account id. On status "0" the full profile is copied into da and
    /// onto da.dataPlayer, so the reply must contain every key read below, or the dictionary
    /// indexer throws.
    /// </summary>
    public static void RequestLogin0(string accountid, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            Debug.Log(da.status);
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.userid = da.Data["userid"].ToString();
                da.nickname = da.Data["nickname"].ToString();
                da.gender = da.Data["gender"].ToString();
                da.age = da.Data["age"].ToString();
                da.headimg = da.Data["headimg"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.city = da.Data["city"].ToString();
                da.xpos = da.Data["xpos"].ToString();
                da.ypos = da.Data["ypos"].ToString();
                da.score = da.Data["score"].ToString();
                da.popstar = da.Data["popstar"].ToString();
                da.timescore = da.Data["timescore"].ToString();
                da.wincount = da.Data["wincount"].ToString();
                da.scorerank = da.Data["scorerank"].ToString();
                da.wincountrank = da.Data["wincountrank"].ToString();
                da.skinlist = da.Data["skinlist"].ToString();
                da.selectskin = da.Data["selectskin"].ToString();
                da.picsharecount = da.Data["picsharecount"].ToString();
                da.videocount = da.Data["videocount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(1) + "&accountid=" + accountid + "&version=1.4.9");
    }
    
    /// <summary>
    /// Route 2 binds the currently logged-in account, read from Player.LocalPlayer.accountid, to a
    /// third-party identity. Parameters are joined as given, so callers must escape text themselves
    /// (Link passes nickname through S2U8). A success reply carries the full profile, as a login
    /// reply does.
    /// </summary>
    public static void RequestLink(int logintype, string userid, string nickname, string gender, string headimg, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.userid = da.Data["userid"].ToString();
                da.nickname = da.Data["nickname"].ToString();
                da.gender = da.Data["gender"].ToString();
                da.age = da.Data["age"].ToString();
                da.headimg = da.Data["headimg"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.city = da.Data["city"].ToString();
                da.xpos = da.Data["xpos"].ToString();
                da.ypos = da.Data["ypos"].ToString();
                da.score = da.Data["score"].ToString();
                da.popstar = da.Data["popstar"].ToString();
                da.timescore = da.Data["timescore"].ToString();
                da.wincount = da.Data["wincount"].ToString();
                da.scorerank = da.Data["scorerank"].ToString();
                da.wincountrank = da.Data["wincountrank"].ToString();
                da.skinlist = da.Data["skinlist"].ToString();
                da.selectskin = da.Data["selectskin"].ToString();
                da.picsharecount = da.Data["picsharecount"].ToString();
                da.videocount = da.Data["videocount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(2) + "&accountid=" + Player.LocalPlayer.accountid + "&logintype=" + logintype + "&userid=" + userid + "&nickname=" + nickname + "&gender=" + gender + "&headimg=" + headimg);
    }

    /// <summary>
    /// Route 3 uploads three score values; a success reply updates only the account id and the
    /// three scores. This route shows no loading overlay or no-network message, and its handler is
    /// not called when the request fails.
    /// </summary>
    public static void RequestRefreshScore(string score, string popstar, string timescore, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.score = da.Data["score"].ToString();
                da.popstar = da.Data["popstar"].ToString();
                da.timescore = da.Data["timescore"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(3) + "&accountid=" + Player.LocalPlayer.accountid + "&score=" + score + "&popstar=" + popstar + "&timescore=" + timescore);
    }

    /// <summary>
    /// Route 4 sends only the account id; a success reply carries the account's wincount.
    /// </summary>
    public static void RequestRefreshWinCount(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.wincount = da.Data["wincount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(4) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 5 sends an amount of gold; a success reply carries the account's resulting gold total.
    /// </summary>
    public static void RequestUseGold(int gold, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(5) + "&accountid=" + Player.LocalPlayer.accountid + "&gold=" + gold);
    }

    /// <summary>
    /// Route 6: on success, scorerank is the local player's own rank and totalrank is a list of
    /// entry objects. Each entry becomes a new Player added to da.Ranks in list order, with only
    /// the ranking fields set.
    /// </summary>
    public static void RequestScoreRank(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.scorerank = da.Data["scorerank"].ToString();
                foreach (var item in (da.Data["totalrank"] as List<System.Object>))
                {
                    Dictionary<string, System.Object> data = item as Dictionary<string, System.Object>;
                    Player p = new Player();
                    p.nickname = data["nickname"].ToString();
                    p.headimg = data["headimg"].ToString();
                    p.scorerank = int.Parse(data["scorerank"].ToString());
                    p.score = int.Parse(data["score"].ToString());
                    p.gender = (Player.GenderType)int.Parse(data["gender"].ToString());
                    p.logintype = (Player.LoginType)int.Parse(data["logintype"].ToString());
                    da.Ranks.Add(p);
                }
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(6) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 8 mirrors RequestScoreRank, using win counts and wincountrank instead of scores.
    /// </summary>
    public static void RequestWinRank(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.wincountrank = da.Data["wincountrank"].ToString();
                foreach (var item in (da.Data["totalrank"] as List<System.Object>))
                {
                    Dictionary<string, System.Object> data = item as Dictionary<string, System.Object>;
                    Player p = new Player();
                    p.nickname = data["nickname"].ToString();
                    p.headimg = data["headimg"].ToString();
                    p.wincountrank = int.Parse(data["wincountrank"].ToString());
                    p.wincount = int.Parse(data["wincount"].ToString());
                    p.gender = (Player.GenderType)int.Parse(data["gender"].ToString());
                    p.logintype = (Player.LoginType)int.Parse(data["logintype"].ToString());
                    da.Ranks.Add(p);
                }
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(8) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 7 returns the gold total plus sharegold and sharetotalgold. Those two stay on da only,
    /// because Data2Player does not copy them.
    /// </summary>
    public static void RequestShareGoldInfo(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.sharegold = da.Data["sharegold"].ToString();
                da.sharetotalgold = da.Data["sharetotalgold"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(7) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 10 sends profile edits with the nickname joined as given. If it fails, the caller gets
    /// status "-111" and no no-network message is shown.
    /// </summary>
    public static void RequestEditInfo(string nickname, string gender, string age, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.nickname = da.Data["nickname"].ToString();
                da.gender = da.Data["gender"].ToString();
                da.age = da.Data["age"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(10) + "&accountid=" + Player.LocalPlayer.accountid + "&nickname=" + nickname + "&gender=" + gender + "&age=" + age);
    }

    /// <summary>
    /// Route 11 sends a skin id and a gold amount; the reply returns the updated gold, skinlist and
    /// selectskin.
    /// </summary>
    public static void RequestBuySkin(string skinid, string gold, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.skinlist = da.Data["skinlist"].ToString();
                da.selectskin = da.Data["selectskin"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(11) + "&accountid=" + Player.LocalPlayer.accountid + "&skinid=" + skinid + "&gold=" + gold);
    }

    /// <summary>
    /// Route 12 sends a skin id and returns skinlist and selectskin. If it fails, the caller gets
    /// status "-111" and no no-network message is shown.
    /// </summary>
    public static void RequestSelectSkin(string skinid, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.skinlist = da.Data["skinlist"].ToString();
                da.selectskin = da.Data["selectskin"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(12) + "&accountid=" + Player.LocalPlayer.accountid + "&skinid=" + skinid);
    }

    /// <summary>
    /// Route 13 returns the updated videocount.
    /// </summary>
    public static void RequestPlayVideo(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.videocount = da.Data["videocount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(13) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 14 returns the updated picsharecount.
    /// </summary>
    public static void RequestShareCount(System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.picsharecount = da.Data["picsharecount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(14) + "&accountid=" + Player.LocalPlayer.accountid);
    }

    /// <summary>
    /// Route 15 sends a price type; the returned pricecount stays on da only, because Data2Player
    /// does not copy it.
    /// </summary>
    public static void RequestPriceCount(string pricetype, System.Action<DataArgs> dcb)
    {
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            if (da.status == "0")
            {
                da.pricecount = da.Data["pricecount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }
            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        dm.RequestURL(GetUrl(15) + "&accountid=" + Player.LocalPlayer.accountid + "&pricetype=" + pricetype);
    }

    // 包含登录，并且可以更新昵称、分数、最高积分等,返回玩家昵称、最高积分，分数,
    public static void RequestLogin(string accountid, string nickname, string gender, string age, string score, string selectskin, string popstar, System.Action<DataArgs> dcb)
    {
        // Route 16 login that also uploads local values. A null argument still adds its key with
        // no value, because concatenating null yields an empty string; LoginLocal0 depends on this
        // to send little more than an account id. On failure or timeout the caller gets status
        // "-999".
        DataManager dm = CreateRequest(dcb);
        dm.requestCallBack = da =>
        {
            Debug.Log(da.status);
            if (da.status == "0")
            {
                da.accountid = da.Data["accountid"].ToString();
                da.userid = da.Data["userid"].ToString();
                da.nickname = da.Data["nickname"].ToString();
                da.gender = da.Data["gender"].ToString();
                da.age = da.Data["age"].ToString();
                da.headimg = da.Data["headimg"].ToString();
                da.gold = da.Data["gold"].ToString();
                da.city = da.Data["city"].ToString();
                da.xpos = da.Data["xpos"].ToString();
                da.ypos = da.Data["ypos"].ToString();
                da.score = da.Data["score"].ToString();
                da.popstar = da.Data["popstar"].ToString();
                da.timescore = da.Data["timescore"].ToString();
                da.wincount = da.Data["wincount"].ToString();
                da.scorerank = da.Data["scorerank"].ToString();
                da.wincountrank = da.Data["wincountrank"].ToString();
                da.skinlist = da.Data["skinlist"].ToString();
                da.selectskin = da.Data["selectskin"].ToString();
                da.picsharecount = da.Data["picsharecount"].ToString();
                da.videocount = da.Data["videocount"].ToString();
                da.dataPlayer = Data2Player(da, da.dataPlayer);
            }

            if (dm.dataCallBack != null) dm.dataCallBack(da);
        };
        // The version sent here is fixed in code; LoginManager.Link treats a reply of "-14" as an
        // outdated client.
        dm.RequestURL(GetUrl(16) + "&accountid=" + accountid + "&version=1.4.9" +"&nickname=" + nickname + "&gender="
                      + gender + "&age=" + age + "&score=" + score + "&selectskin=" + selectskin + "&popstar=" + popstar);
    }

    /// <summary>
    /// Builds the route-9 address with the whole query string packed into one x parameter: the text
    /// after '?', e.g. route=9&amp;accountid=42, is UTF-8 encoded and then Base64-encoded. Only the
    /// text between the first and second '?' is kept.
    /// </summary>
    public static string GetShareUrl()
    {
        string url = GetUrl(9) + "&accountid=" + Player.LocalPlayer.accountid;
        string[] s = url.Split('?');
        url = s[0] + "?x=" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s[1]));
        return url;
    }
}
