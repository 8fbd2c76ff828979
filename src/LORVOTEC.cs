/*
 * Routes game requests for sharing, rewarded video, banners, interstitials, clipboard, social
 * login, payment and a device report to Android or iOS plugin classes by Application.platform, and
 * does little or nothing on Windows. Share and Share3 are reached through the scene instance held
 * in the static instance field, while the other public methods are static. Video takes two steps:
 * PrepareVideo picks a provider and stores a play action in a static field, and PlayVideo runs it
 * later. Several entry points also log analytics events, and the device report builds a JSON
 * payload that a coroutine keeps resending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Umeng;
using MiniJSON;
using System.Net;

public class LORVOTEC : MonoBehaviour
{
    /// <summary>
    /// Link sent along with every Share call; Share3 takes its own url parameter, which hides this
    /// constant there.
    /// </summary>
    private const string url = "http://a.app.qq.com/o/simple.jsp?pkgname=com.belvinia.sixcorner";
    /// <summary>
    /// Set only by PrepareVideo and run only by PlayVideo. Each PrepareVideo call overwrites it, so
    /// the last provider chosen is the one played, and it stays set, so later PlayVideo calls
    /// replay it.
    /// </summary>
    private static Action availableVideo;

    /// <summary>
    /// Candidate share messages; Share and Share3 each pick one at random.
    /// </summary>
    public string[] ShareTexts = {
        "这游戏有剧毒！＃六角拼拼＃，可以玩到地老天荒！不能就我一个人中毒！哈哈哈哈",
        "给你们安利一个超好玩的游戏，＃六角拼拼＃，在它面前什么2048简直弱爆了，哈哈哈哈！",
        "啊哈哈哈哈，上厕所千万别玩这游戏，＃六角拼拼＃但还是要安利给你们！",
        "＃六角拼拼＃，社会主义起床的绊脚石，玩到昏厥！哈哈哈哈哈",
        "这游戏可以玩到世界尽头 ＃六角拼拼＃，安利给大家 ！一定要玩！哈哈哈",
        "给你们安利一个超好玩的游戏，＃六角拼拼＃风靡朋友圈，明星都在玩的游戏！",
        "＃六角拼拼＃ 超好玩的游戏，刚刚完成了精彩的一局 ",
        "＃六角拼拼＃ 本以为这只是普通的消除游戏，呵呵~没想到居然会上瘾",
        "＃六角拼拼＃ 知道我最近为什么会失联吗？因为这游戏有毒",
        "＃六角拼拼＃ 完全没想到，我会对消除游戏会上瘾！呵呵，戒不掉的爱",
        "＃六角拼拼＃ 背着火腿去旅行，不如带着六角拼拼边走边玩",
        "＃六角拼拼＃ 全世界都在玩的游戏，这才是女神标配",
        "＃六角拼拼＃ 忍不住推荐一款游戏啊，这个游戏上瘾，玩了还想玩！",
        "＃六角拼拼＃ 超提神的创意消除游戏，根本停不下来，还来下载？！",
        "＃六角拼拼＃ 嗨，你真幸运发现了一个六角拼拼的lucy邀请函，请领取",
        "＃六角拼拼＃ 女神都在玩的游戏。"
    };


    public static LORVOTEC instance = null;

    /// <summary>
    /// Each awakened component overwrites the static reference, so with several in a scene the last
    /// one to wake is used.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // Calls TalkingDataGA.OnEnd whenever this component is destroyed, including on scene
        // unload.
        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// Only Android does any setup here. GetSystemInfo.Init runs here, and ReportBI's Android
    /// branch reads from the same GetSystemInfo class.
    /// </summary>
    public static void Init()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                MySocial.Init();
                GetSystemInfo.Init();
                break;
            case (RuntimePlatform.IPhonePlayer):
                break;
        }
    }

    public void Share(Action cb)
    {
        // Random.Range with int arguments excludes the upper bound, so with 16 texts the index is
        // 0 to 15 and never out of range.
        string text = ShareTexts[UnityEngine.Random.Range(0, ShareTexts.Length)];
        // The share texture is created before the platform share call runs.
        ShareTextureControl.CreateTexture(true);
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                LORVOTEC_Android.Share(text, url, cb);
                break;
            case (RuntimePlatform.IPhonePlayer):
                LORVOTEC_IOS.Share(text, url, cb);
                break;
        }
        // Both analytics events are sent on every platform, including Windows, where nothing is
        // shared.
        Umeng.Analytics.Event("StartShare");
        TalkingDataGA.OnEvent("StartShare", null);
    }

    public void Share3(string title, Texture2D icon, string url, Action cb)
    {

        string text = ShareTexts[UnityEngine.Random.Range(0, ShareTexts.Length)];
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                LORVOTEC_Android.Share3(title, text, icon, url, cb);
                break;
            case (RuntimePlatform.IPhonePlayer):
                LORVOTEC_IOS.Share3(title, text, icon, url, cb);
                break;
        } 
    }

    /// <summary>
    /// Android stores the play action directly, without a readiness check. Windows stores nothing,
    /// so PlayVideo stays a no-op there unless an earlier call set the field.
    /// </summary>
    public static void PrepareVideo(Action<bool> cb, Action todo)
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                availableVideo = ()=>
                {
                    LORVOTEC_Android.PlayVideo(todo);
                };
                break;
            case (RuntimePlatform.IPhonePlayer):
                // iOS checks two providers in order. The first provider's play action is stored
                // before its readiness is known. If it is not ready, the second provider's action
                // replaces it. For example, first not ready and second ready gives cb(true) with
                // the second provider stored, and neither ready gives cb(false) with the second
                // provider still stored.
                ReceiveDataFromiOS.Instance.YumiADReady((bool isready)=> {
                    availableVideo = () =>
                     {
                         ReceiveDataFromiOS.Instance.YumiVideoPlay(todo);
                     };
                    if (isready)
                    {
                        if(cb != null) cb(true);
                    }
                    else
                    {
                        ReceiveDataFromiOS.Instance.DuomengADReady((bool isready2)=> {
                            availableVideo = () =>
                              {
                                  IOSSDK.ShowDuoAd(todo);
                              };
                            if (isready2)
                            {
                                if(cb != null) cb(true);
                            }
                            else
                            {
                                if(cb != null) cb(false);
                            }
                        });
                    }
                });
                break;
        }
    }

    public static void PlayVideo()
    {
        // Nothing happens until PrepareVideo has stored an action.
        if(availableVideo != null)
        {
            // The analytics handler is appended to a copy of the stored action, so it runs once,
            // after the platform play call within the same invocation.
            System.Action play = availableVideo;
            play += () =>
            {
                Umeng.Analytics.Event("CompletedPlayVIDEO");
                TalkingDataGA.OnEvent("CompletedPlayVIDEO", null);
            };
            play();
        }
    }

    public static void PlayBanner(bool show)
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                LORVOTEC_Android.PlayBanner(show);
                break;
            case (RuntimePlatform.IPhonePlayer):
                LORVOTEC_IOS.PlayBanner(show);
                break;
        }
    }

    /// <summary>
    /// Windows reports success at once through onShow, and iOS never calls onShow.
    /// </summary>
    public static void PlayInterstitial(bool show, Action<bool> onShow)
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                if (onShow != null) onShow(true);
                break;
            case RuntimePlatform.Android:
                MySocial.ShowInsert(show, onShow);
                break;
            case (RuntimePlatform.IPhonePlayer):
                break;
        }
    }

    public static void OpenWX()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                MySocial.openWX();
                break;
            case (RuntimePlatform.IPhonePlayer):
                IOSSDK.OpenWX();
                break;
        }
        // The event is logged even on Windows, where no app is opened.
        Umeng.Analytics.Event("GZWX_GZAN");
        TalkingDataGA.OnEvent("GZWX_GZAN", null);
    }

    public static void CopyText(string text)
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                // On Windows the text is put into a TextEditor, fully selected and copied, which
                // places it on the system clipboard.
                TextEditor te = new TextEditor();
                te.content = new GUIContent(text);
                te.SelectAll();
                te.Copy();
                break;
            case RuntimePlatform.Android:
                MySocial.copyText(text);
                break;
            case (RuntimePlatform.IPhonePlayer):
                IOSSDK.CopyURL(text);
                break;
        }
    }
    /// <summary>
    /// Only iOS has an action here. Android and Windows return without doing anything.
    /// </summary>
    public static void GoPrise()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                break;
            case (RuntimePlatform.IPhonePlayer):
                IOSSDK.givePrise();
                break;
        }
    }

    public static void LoginWX()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                MySocial.loginWX();
                break;
            case (RuntimePlatform.IPhonePlayer):
                ReceiveDataFromiOS.GetWxAuthorize();
                break;
        }
    }

    public static void LoginQQ()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                MySocial.loginQQ();
                break;
            case (RuntimePlatform.IPhonePlayer):
                ReceiveDataFromiOS.GetAuthorize();
                break;
        }
    }

    public static void Pay(float amount, string name, string msg, Action cb)
    {
        // The order number joins the player's account id and the converted current time with "-".
        // It is created before the platform call so the callback can be passed to OrderManager
        // under that number. On Windows and iOS the callback is still registered, but no payment
        // starts.
        string orderNum = Player.LocalPlayer.accountid + "-" + Global.DT2UT(DateTime.Now);
        OrderManager.Set(orderNum, cb);
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                // Fields are joined with "|" in a fixed order: nickname, two configured ids,
                // amount, item name, order number, message.
                MySocial.Pay(Player.LocalPlayer.nickname + "|YOUR_PAY_APP_ID|YOUR_PAY_MERCHANT_ID|" + amount + "|" + name + "|" + orderNum + "|" + msg);
                break;
            case (RuntimePlatform.IPhonePlayer):
                break;
        }
    }
    public static void ReportBI()
    {
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                // Spaces are stripped from the device model string, so "A B" is sent as "AB".
                // Other platforms send no report.
                requestBIData(GetSystemInfo.GetIMEI(), GetSystemInfo.GetDisplay(), GetSystemInfo.GetBuildModel().Replace(" ", string.Empty), GetSystemInfo.GetBuildVersion());
                break;
            case (RuntimePlatform.IPhonePlayer):
                break;
        }
    }
    public static void requestBIData(string udid, string ratio, string phone, string system)
    {
        // Splitting the "yyyy-MM-dd HH:mm:ss" timestamp at its single space gives exactly two
        // parts: str[0] is the date and str[1] is the time.
        string[] str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Split(' ');
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("userId", "player");
        data.Add("udid", udid);
        data.Add("equipment", "early");
        data.Add("kingdom", "open_app");
        data.Add("phylum", string.Empty);
        data.Add("classfield", string.Empty);
        data.Add("family", string.Empty);
        data.Add("genus", string.Empty);
        data.Add("value", string.Empty);
        data.Add("simulator", string.Empty);
        data.Add("clientVersion", "1.4.9");
        data.Add("ratio", ratio);
        data.Add("phone", phone);
        data.Add("system", system);
        data.Add("eqDate", str[0]);
        data.Add("eqTime", str[1]);
        data.Add("extra", "ip:" + GetLocalIp());
        // "999" stays as the snid on platforms other than Android ("34") and iOS ("11"), and only
        // those two add a "creative" entry.
        string snid = "999";
        switch (Application.platform)
        {
            case (RuntimePlatform.WindowsPlayer):
                break;
            case RuntimePlatform.Android:
                data.Add("creative", "android");
                snid = "34";
                break;
            case (RuntimePlatform.IPhonePlayer):
                data.Add("creative", "ios");
                snid = "11";
                break;
        }

        // The dictionary is serialized to JSON and URL-escaped, so it can travel as one query
        // parameter. The date part also goes in ds.
        string url = "http://collect.analytics.example/tracking/?snid=" + snid + "&gameid=177&metric=Equipment&clientid=0&ds=" + str[0] + "&jsonString=" + WWW.EscapeURL(Json.Serialize(data));
        EffectTimer.Do(waitBIData(url));
    }

    /// <summary>
    /// A new request is made each pass. Errors and any reply without the success marker are logged
    /// and the request is sent again at once. The loop ends only when the reply text contains
    /// "status:SECCESS".
    /// </summary>
    static IEnumerator  waitBIData(string url)
    {
        Debug.Log(url);
        while (true)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.text);
                if (www.text.Contains("status:SECCESS"))
                    break;
            }
            
        }
        Debug.Log("status:SECCESS");
    }

    static string GetLocalIp()
    {
        string hostName = Dns.GetHostName();
        IPHostEntry localhost = Dns.GetHostEntry(hostName);
        // Returns the first address DNS lists for this host, whatever its address family.
        IPAddress localaddr = localhost.AddressList[0];
        return localaddr.ToString();
    }
}
