/*
 * Bridges the game to the Android activity through Unity's AndroidJavaClass and AndroidJavaObject:
 * each static method fetches UnityPlayer.currentActivity and calls a Java method of the same name
 * with its arguments. Results come back as single strings to the public instance methods, which
 * split them on '|' into a status and a payload and dispatch on the status. Share and interstitial
 * callbacks are stored in static fields before the Java call and run when the matching result
 * arrives, so only the most recent caller is notified. QQ login takes two round trips: the login
 * result supplies openid and token for getQQUserInfo, and the user-info result is combined with
 * the saved openid and passed to LoginManager.Link.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class MySocial : MonoBehaviour
{
    /// <summary>
    /// Written by QQLoginResult and read by QQUserInfoResult as the "userid", so the user-info
    /// result must follow a completed login; otherwise userid is null or belongs to an earlier
    /// login.
    /// </summary>
    private static string QQopenid;

    private static string WX_appid = "YOUR_WX_APPID";
    private static string WX_secret = "YOUR_WX_SECRET";
    private static string QQ_appid = "YOUR_QQ_APPID";
    private static string QQ_appkey = "YOUR_QQ_APPKEY";

    private static MySocial instance = null;

    void Awake()
    {
        // Each Awake overwrites the static reference, so the last MySocial component to wake is
        // the one held.
        instance = this;
    }

    /// <summary>
    /// Pushes the WX, QQ and SinaWeibo keys, then the TD and MM setup, to the activity in that
    /// order, one Java call each; initMM receives an empty appId.
    /// </summary>
    public static void Init()
    {
        setWeixin(WX_appid, WX_secret);
        setQQZone(QQ_appid, QQ_appkey);
        setSinaWeibo("YOUR_WEIBO_APPKEY", "YOUR_WEIBO_APPSECRET");

        initTDAppCpa("YOUR_TD_APPID", "应用宝");

        initMM(string.Empty, "YOUR_BANNER_POSID", "YOUR_INTERSTITIAL_POSID");
    }

    public static void initMM(string appId, string BposId, string IposId)
    {
        // Both Java references are disposed at the end of each call and fetched again on the next,
        // so no method here keeps a handle to the activity between calls.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("initMM", appId, BposId, IposId);
            }
        }
    }

    /// <summary>
    /// The param string is forwarded unchanged; the outcome arrives later through OnPayResult.
    /// </summary>
    public static void Pay(string param)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("Pay", param);
            }
        }
    }

    public static void ShowBanner(bool show)
    {
        Debug.Log("ShowBanner = " + show);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowBanner", show);
            }
        }
    }
    /// <summary>
    /// Holds only the callback from the latest ShowInsert call; it is overwritten on each call and
    /// never cleared, so OnInterstitialShow keeps calling it for later results too.
    /// </summary>
    private static Action<bool> onShowInsert;
    public static void ShowInsert(bool show, Action<bool> onShow)
    {
        onShowInsert = onShow;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowInsert", show);
            }
        }
    }

    public static void initTDAppCpa(string s1, string s2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("initTDAppCpa", s1, s2);
            }
        }
    }

    public static void setWeixin(string s1, string s2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("setWeixin", s1, s2);
            }
        }
    }

    public static void setSinaWeibo(string s1, string s2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("setSinaWeibo", s1, s2);
            }
        }
    }

    public static void setQQZone(string s1, string s2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("setQQZone", s1, s2);
            }
        }
    }

    public static void loginWX()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("loginWX");
            }
        }
    }

    public static void loginQQ()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("loginQQ");
            }
        }
    }

    public static void logoutQQ()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("logoutQQ");
            }
        }
    }

    public static void getQQUserInfo(string openID, string accessToken, string expires)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("getQQUserInfo", openID, accessToken, expires);
            }
        }
    }

    public static void openWX()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("openWX");
            }
        }
    }

    public static void copyText(string str)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("copyText", str);
            }
        }
    }

    public static void TakePhoto()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method always gets the fixed argument "takeSave"; nothing in this class
                // receives a photo result.
                jo.Call("TakePhoto", "takeSave");
            }
        }
    }

    /// <summary>
    /// Set by Share, Share2 and Share3 and run by onResult on success. It is not cleared after
    /// running, so another "onResult" message without a new share calls the same callback again.
    /// </summary>
    public static Action ShareSuccessCallBack;
    public static void Share(string title, string text, string image, string url, Action cb)
    {
        ShareSuccessCallBack = cb;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Content is set for slots 1 to 5 before share is called. Slot 1 gets text and url
                // joined with no url argument (text "Hi " and url "x" give "Hi x"). Slot 4 gets
                // them separately. Slots 2, 3 and 5 get only title and image.
                jo.Call("setShareContent", 1, title, text + url, image, null);
                jo.Call("setShareContent", 2, title, null, image, null);
                jo.Call("setShareContent", 3, title, null, image, null);
                jo.Call("setShareContent", 4, title, text, image, url);
                jo.Call("setShareContent", 5, title, null, image, null);
                jo.Call("share");
            }
        }
    }

    public static void Share2(string text, string url, Action cb)
    {
        ShareSuccessCallBack = cb;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Uses the separate two-argument setShareContent2 call rather than per-slot
                // content, then triggers the same share call.
                jo.Call("setShareContent2", text, url);
                jo.Call("share");
            }
        }
    }

    public static void Share3(string title, string text, string image, string url, Action cb)
    {
        ShareSuccessCallBack = cb;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Unlike Share, every slot gets the text and url. Slot 2 also uses the text in
                // place of the title.
                jo.Call("setShareContent", 1, title, text + url, image, null);
                jo.Call("setShareContent", 2, text, text, image, url);
                jo.Call("setShareContent", 3, title, text, image, url);
                jo.Call("setShareContent", 4, title, text, image, url);
                jo.Call("setShareContent", 5, title, text, image, url);
                jo.Call("share");
            }
        }
    }

    public void onResult(string s)
    {
        Debug.Log("result = " + s);
        // Only "onResult" has an effect. "onError", "onCancel" and any other string are only
        // logged, and none of them clears the stored callback.
        switch (s)
        {
            case "onResult":
                if (null != ShareSuccessCallBack)
                    ShareSuccessCallBack();
                break;
            case "onError":
                break;
            case "onCancel":
                break;
        }
    }

    public void WXLoginResult(string s)
    {
        Debug.Log("WXLoginResult received");
        // Split cuts at every '|', so only the text between the first and second '|' is used as
        // payload. A "success" message with no '|' throws when strs[1] is read.
        string[] strs = s.Split('|');
        switch (strs[0])
        {
            case "success":
                Debug.Log("成功！");
                // Hands the payload field to LoginManager.GetWXToken; the other statuses only log.
                LoginManager.GetWXToken(strs[1]);
                break;
            case "cancel":
                Debug.Log("取消！");
                break;
            case "denied":
                Debug.Log("拒绝！");
                break;
            case "unknown":
                Debug.Log("未知！");
                break;
        }
    }

    public void QQLoginResult(string s)
    {
        Debug.Log("QQLoginResult received");
        string[] strs = s.Split('|');
        switch (strs[0])
        {
            case "Complete":
                Debug.Log("成功！");
                // The payload must be a JSON object with openid, access_token and expires_in keys.
                // A non-object makes json null, and a missing key throws KeyNotFoundException.
                Dictionary<string, object> json = Json.Deserialize(strs[1]) as Dictionary<string, object>;
                QQopenid = json["openid"].ToString();
                // Starts the second round trip; its answer arrives through QQUserInfoResult, which
                // relies on the openid saved just above.
                getQQUserInfo(QQopenid, json["access_token"].ToString(), json["expires_in"].ToString());
                break;
            case "Cancel":
                Debug.Log("取消！");
                break;
            case "Error":
                Debug.Log("错误！");
                Debug.Log("code = " + strs[1]);
                break;
        }
    }

    public void QQUserInfoResult(string s)
    {
        string[] strs = s.Split('|');
        switch (strs[0])
        {
            case "Complete":
                Debug.Log("成功！");
                Debug.Log("code = " + strs[1]);
                // The payload must be a JSON object with the nickname, figureurl_qq_1 and gender
                // keys, or reading them throws.
                Dictionary<string, object> json = Json.Deserialize(strs[1]) as Dictionary<string, object>;
                Dictionary<string, string> userJson = new Dictionary<string, string>();
                userJson.Add("userid", QQopenid);
                userJson.Add("nickname", json["nickname"].ToString());
                // Every "/40" in the URL is replaced, so ".../40" becomes ".../0".
                userJson.Add("headimg", json["figureurl_qq_1"].ToString().Replace("/40", "/0"));
                // Maps "男" to "1" and "女" to "2"; any other value, including an empty one, becomes
                // "0".
                switch (json["gender"].ToString())
                {
                    case "男":
                        userJson.Add("gender", "1");
                        break;
                    case "女":
                        userJson.Add("gender", "2");
                        break;
                    default:
                        userJson.Add("gender", "0");
                        break;
                }
                // The linked data has exactly the four keys userid, nickname, headimg and gender,
                // and the QQ session is logged out right after the link call.
                LoginManager.Link(userJson, Player.LoginType.QQ);
                logoutQQ();
                break;
            case "Cancel":
                Debug.Log("取消！");
                break;
            case "Error":
                Debug.Log("错误！");
                Debug.Log("code = " + strs[1]);
                break;
        }
    }

    /// <summary>
    /// An empty or null string reports true and any other text reports false. If no ShowInsert
    /// callback was registered, the result is dropped.
    /// </summary>
    public void OnInterstitialShow(string s)
    {
        if (null != onShowInsert)
        {
            if (string.IsNullOrEmpty(s))
            {
                onShowInsert(true);
            }
            else
            {
                onShowInsert(false);
            }

        }
    }
    public void OnPayResult(string result)
    {

        // A first field of "0" passes the second field to OrderManager.Get, so "0|abc" calls
        // Get("abc"); any other first field is ignored. A "0" with no '|' part throws.
        string[] strs = result.Split('|');
        if (strs[0] == "0")
        {

            OrderManager.Get(strs[1]);


        }

    }

}
