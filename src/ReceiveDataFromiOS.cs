/*
 * Receives data and callbacks from iOS and ties them to game code. Awake publishes the instance
 * and subscribes to the rewarded-video event, and Update shows the banner only in game mode 1. The
 * remaining methods start QQ or WeChat authorization, query ad readiness and play ads, turning
 * native status codes and JSON into login data or bool results. Video rewards reach the caller
 * through the static finishYumiVideoCallBack, which YumiVideoPlay sets and FinishYumiVideoCallBack
 * runs when AdYuMiManager raises rewardsVideoEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using MiniJSON;

public class ReceiveDataFromiOS : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so when there is more than one instance the last one awakened wins.
    /// </summary>
    public static ReceiveDataFromiOS Instance = null;
    /// <summary>
    /// Starts at 0. While ModeType stays 0, Update makes no banner call and the banner keeps the
    /// hidden state set at startup.
    /// </summary>
    private int tempMode = 0;
        void Awake()
        {
            Instance = this;
            // Paired with the removal in OnDestroy so the static event does not keep calling a
            // destroyed component.
            AdYuMiManager.rewardsVideoEvent += FinishYumiVideoCallBack;
        }

    // Update is called once per frame  
    private void Update()
    {
        // Acts only when the mode changes. Going from 0 to 1 shows the banner and then 1 to 2
        // hides it, while frames with an unchanged mode make no native call.
        if (GameControl.ModeType != tempMode)
        {
            tempMode = GameControl.ModeType;
            if (tempMode == 1)
            {
                AdsYuMiBannerUnity.setAdsYuMiViewHidden(false);
            }
            else
            {
                AdsYuMiBannerUnity.setAdsYuMiViewHidden(true);
            }
        }
    }
    
    private void OnDestroy()
    {
        AdYuMiManager.rewardsVideoEvent -= FinishYumiVideoCallBack;
    }
    
    public void ReceiveDateFromiOS(string Data)
    {
        Debug.Log("judge data is right or not ");
        // Data must have at least six '|'-separated fields, or the indexing below throws, and
        // field 1 is not used. For example, "a|b|750|1334|c|d" gives the resolution "750*1334".
        string[] fields = Data.Split(new char[1] { '|' });
        string resolution = fields[2] + "*" + fields[3];

        LORVOTEC.requestBIData(fields[0], resolution, fields[4], fields[5]);
        
    }

    // 传递QQ昵称微信头像等
    private static void ReceiveQQDataFromiOS(string usid,String QQData)
    {
        Debug.Log("uqweioqweuuhu"+QQData);
        // Removes every backslash so escaped JSON text parses, which also strips any backslash
        // that belongs inside a value.
        string resultv2 = QQData.Replace("\\", string.Empty);
        Debug.Log(resultv2);
        Dictionary<string, object> results = MiniJSON.Json.Deserialize(resultv2) as Dictionary<string, object>;
        Dictionary<string, string> icloginInfo=new Dictionary<string, string>();

        // The keys gender, nickname and figureurl_qq_1 must all be present, or the dictionary
        // lookups throw. gender maps 男 to "1", 女 to "2" and anything else to "0".
        switch (results["gender"].ToString())
        {
            case "男":
                icloginInfo.Add("gender", "1");
                break;
            case "女":
                icloginInfo.Add("gender", "2");
                break;
            default:
                icloginInfo.Add("gender", "0");
                break;
        }

        icloginInfo.Add("userid", usid);
        icloginInfo.Add("nickname", results["nickname"].ToString());
        // Every "/40" in the image URL becomes "/0".
        icloginInfo.Add("headimg", results["figureurl_qq_1"].ToString().Replace("/40", "/0"));
        foreach (KeyValuePair<string, string> keyvalue in icloginInfo)
        {
            Debug.Log("---------" + keyvalue.Key + ":" + keyvalue.Value);
        }
        LoginManager.Link(icloginInfo, Player.LoginType.QQ);

    }
#region 获取授权
    //获取QQ授权
    public static void GetAuthorize()
    {
            // The QQ result arrives later through IOSSDK's trampoline and goes to
            // ReceiveQQDataFromiOS, which links the account.
            IOSSDK.GetQQAuthorize(new IOSSDK.AuthDelegate(ReceiveQQDataFromiOS));
    }
    // 获取微信授权                                                                             
    public static void GetWxAuthorize()
    {
        // Only status 200 passes the token and usid on to LoginManager. Failures are only logged.
        Social.Authorize(Platform.WEIXIN, new Social.AuthDelegate((Platform platform,int stCode,string usid,string token)=>{
            if (stCode == 200)
            {
                Debug.Log("授权成功usid:" + usid);
                LoginManager.GetWXUserInfo(token, usid);
            }
            else
            {
                Debug.Log("授权失败"); 
            }
        }));
    }
    #endregion

#region 多盟广告

    /// <summary>
    /// cb may be null, in which case the status is still logged.
    /// </summary>
    public void DuomengADReady(Action<bool> cb)
    {
        IOSSDK.IsDuoReady(new IOSSDK.IsDuoDelegate((string stCode) =>
        {
            // Code "1" reports true, codes "2" and "3" (no ads available) report false. Any other
            // code never calls cb.
            if (stCode == "1")
            {
                Debug.Log("ADS is ready");
                if (cb != null)
                    cb(true);
            }
            else if (stCode == "2")
            {
                if (cb != null)
                    cb(false);
                Debug.Log("ADS is download");
            }
            else if (stCode == "3")
            {
                if (cb != null)
                    cb(false);
                Debug.Log("No ads Available");
            }
        }));
    }
#endregion
#region  Yumi激励视频
    public void YumiInterstitalinit()
    {
        AdsYuMiBannerUnity.initAdsYuMiInterstitalView("YOUR_YUMI_INTERSTITIAL_KEY", false);
    }

    public void YumiPresentInter()
    {
        AdsYuMiBannerUnity.presentAdsYuMiInterstitalView();
    }

    public static Action finishYumiVideoCallBack;
    /// <summary>
    /// The action stays stored after it runs, so each later rewardsVideoEvent runs it again until
    /// another YumiVideoPlay call replaces it.
    /// </summary>
    public void YumiVideoPlay(Action a)
    {
        finishYumiVideoCallBack = a;
        AdsYuMiUnity.playVideo();
    }

    public void FinishYumiVideoCallBack()
    {
        if (finishYumiVideoCallBack != null)
        {
            finishYumiVideoCallBack();
        }
    }

    public void YumiADReady(Action<bool> cb)
    {
        IOSSDK.IsYuADReady(new IOSSDK.IsYumiADDelegate((string stCode) =>
        {
            // "1" reports true and "2" reports false. Any other code never calls cb.
            if (stCode == "1")
            {
                Debug.Log("YumiAD is ready");
                if (cb != null)
                    cb(true);
            }
            else if (stCode == "2")
            {
                if (cb != null)
                    cb(false);
                Debug.Log("YumiAD not Available");
            }
        }));
    }
#endregion
#region 秒针广告
    /// <summary>
    /// 插屏展示方法
    /// </summary>
    public void ChanceInterShow()
    {
        Debug.Log("ChanceInterShow");
        // Shows the interstitial by placement id only, and ChanceAdForUnity skips the call when
        // not running as the iOS player.
        ChanceAdForUnity.ShowInterstitial("YOUR_CHANCE_PLACEMENT_ID");
    }

#endregion

    public void GotoPrise()
    {
        IOSSDK.givePrise();
    }
}
