// Stand-in for the Umeng social SDK's Unity interface (iOS only): Social and Platform. Settings and share
// contents are kept and logged to AnalyticsLog; the share panel and WeChat sign-in answer through the
// callbacks the caller gives, on a later frame, as the SDK does.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum Platform
{
    SINA,
    WEIXIN,
    WEIXIN_CIRCLE,
    QQ,
    QZONE
}

public static class Social
{
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);
    public delegate void AuthDelegate(Platform platform, int stCode, string usid, string token);

    static string wechatAppId;
    static string wechatSecret;
    // Each pending answer is polled once a frame until it returns true.
    static readonly List<Func<bool>> pending = new List<Func<bool>>();

    static Social()
    {
        EngineLoop.Tweening += Answer;
        EngineLoop.Resetting += () =>
        {
            pending.Clear();
            wechatAppId = wechatSecret = null;
        };
    }

    static void Answer()
    {
        foreach (Func<bool> answer in pending.ToArray())
        {
            try
            {
                if (!answer())
                    continue;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            pending.Remove(answer);
        }
    }

    public static void SetAppKey(string appKey)
    {
        AnalyticsLog.Add("Social.SetAppKey " + appKey);
    }

    public static void SetQQAppIdAndAppKey(string appId, string appKey)
    {
        AnalyticsLog.Add("Social.SetQQAppIdAndAppKey " + appId + " " + appKey);
    }

    public static void SetWechatAppIdAndSecret(string appId, string secret)
    {
        wechatAppId = appId;
        wechatSecret = secret;
        AnalyticsLog.Add("Social.SetWechatAppIdAndSecret " + appId);
    }

    public static void SetTargetUrl(string url)
    {
        AnalyticsLog.Add("Social.SetTargetUrl " + url);
    }

    public static void SetPlatformShareContent(Platform platform, string text, string imagePath, string title, string targetUrl)
    {
        AnalyticsLog.Add("Social.SetPlatformShareContent " + platform + " text=" + text + " image=" + imagePath + " title=" + title + " url=" + targetUrl);
    }

    // The share panel: the first platform offered is chosen; the share succeeds (200) when the image is there.
    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, ShareDelegate callback)
    {
        AnalyticsLog.Add("Social.OpenShareWithImagePath " + string.Join(",", platforms) + " text=" + text + " image=" + imagePath);
        Platform chosen = platforms[0];
        bool found = imagePath != null && File.Exists(imagePath);
        pending.Add(() =>
        {
            if (callback != null)
                callback(chosen, found ? 200 : 500, found ? null : "image not found: " + imagePath);
            return true;
        });
    }

    // WeChat sign-in (the code signs in with no other platform): WeChat grants a code, which the SDK trades for
    // openid and access token at WeChat's OAuth address with the app id and secret it was given; the answer is
    // 200 with them, else 500.
    public static void Authorize(Platform platform, AuthDelegate callback)
    {
        AnalyticsLog.Add("Social.Authorize " + platform);
        string code = Guid.NewGuid().ToString("N");
        WWW www = new WWW("https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + wechatAppId + "&secret=" + wechatSecret
            + "&code=" + code + "&grant_type=authorization_code");
        pending.Add(() =>
        {
            if (!www.isDone)
                return false;
            Dictionary<string, object> data = www.error == null ? MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object> : null;
            if (data != null && data.ContainsKey("openid") && data.ContainsKey("access_token"))
                callback(platform, 200, data["openid"].ToString(), data["access_token"].ToString());
            else
                callback(platform, 500, null, null);
            return true;
        });
    }
}
