/*
 * iOS-side setup and sharing. Start registers analytics, social-share app keys and the ad SDKs,
 * creates the banner hidden and prepares the reward video; ReceiveDataFromiOS later shows or hides
 * the banner by game mode. The two share methods each build a result callback, set share content
 * for the five platforms in platforms, and send IOSSDK a share condition code before opening the
 * share panel.
 */
using UnityEngine;
using System;
using System.IO;

public class LORVOTEC_IOS : MonoBehaviour {

    /// <summary>
    /// Builds a new array on each read, and the share panel receives the platforms in this order.
    /// </summary>
    private static Platform[] platforms {
        get {
            return new Platform[] {
                        Platform.SINA, Platform.WEIXIN_CIRCLE, Platform.WEIXIN, Platform.QZONE, Platform.QQ
                    };
        }
    } 
	void Start () {

        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_IOS_APP_KEY", string.Empty);
        Social.SetAppKey("YOUR_UMENG_IOS_APP_KEY");
        Social.SetQQAppIdAndAppKey("YOUR_QQ_APP_ID", "YOUR_QQ_APP_KEY");
        Social.SetWechatAppIdAndSecret("YOUR_WECHAT_APP_ID", "YOUR_WECHAT_APP_SECRET");
        Social.SetTargetUrl("http://a.app.qq.com/o/simple.jsp?pkgname=com.belvinia.sixcorner");
        IOSSDK.InitDuomeng("YOUR_DUOMENG_PUBLISHER_ID"); 
        // The banner is created and then hidden straight away, so it stays off screen until
        // PlayBanner(true) or a mode change in ReceiveDataFromiOS shows it.
        AdsYuMiBannerUnity.initAdsYuMiView(AdsYuMiBannerUnity.AdViewYMType.AdViewYMTypeNormalBanner, "YOUR_YUMI_BANNER_KEY", false);
        AdsYuMiBannerUnity.setAdsYuMiViewHidden(true);
        AdsYuMiUnity.initAdsYuMiVideoView("YOUR_YUMI_BANNER_KEY");
	}

    void Update()
    {
    }
	
	public static void Share(string text,string url, Action cb)
	{
        Social.ShareDelegate sharecallbcak;
///分享是否成功反馈
        sharecallbcak = new Social.ShareDelegate((Platform platform, int stCode, string errorMsg) =>
        {

            // Only status 200 counts as success and runs cb, which is called without a null check,
            // so callers must pass a non-null action. Any other status just logs errorMsg.
            if (stCode == 200)
            {
                Debug.Log("直接分享");
                cb();
            }
            else
            {
                Debug.Log("直接分享" + errorMsg);
            }
        });
        ShareTextureControl.CreateTexture(true);
        IOSSDK.SetShareCondition("1");
        // After a win in mode 2 the opponent and the streak are put in front of the text with a
        // full stop as the separator, for example "我击败了X,已连续击败3人." followed by the text.
        if (GameControl.ModeType == 2 &&GameControl.isWin)
        {
            text = "我击败了" + AIView.instance.name.text + ",已连续击败" + Global.SerialWin + "人." + text;
        }
        // SINA gets the text with the url appended. The WEIXIN, WEIXIN_CIRCLE and QQ entries carry
        // only the image and title, with null text and url, and QZONE gets the text with the url
        // as its link.
        Social.SetPlatformShareContent(Platform.SINA, text + url, Global.ShareImageName, "六角拼拼", url);
        Social.SetPlatformShareContent(Platform.WEIXIN_CIRCLE, null, Global.ShareImageName, "六角拼拼", null);
        Social.SetPlatformShareContent(Platform.WEIXIN, null, Global.ShareImageName, "六角拼拼", null);
        Social.SetPlatformShareContent(Platform.QZONE, text, Global.ShareImageName, "六角拼拼", url);
        Social.SetPlatformShareContent(Platform.QQ, null, Global.ShareImageName,"六角拼拼", null);
        Social.OpenShareWithImagePath(platforms, text, Global.ShareImageName, sharecallbcak);
	}

    public static void Share3(string title, string text, Texture2D icon, string url, Action cb)
    {
        Social.ShareDelegate sharecallbcak;
        ///分享是否成功反馈
        sharecallbcak = new Social.ShareDelegate((Platform platform, int stCode, string errorMsg) =>
        {

            if (stCode == 200)
            {
                Debug.Log("直接分享");
                cb();
            }
            else
            {
                Debug.Log("直接分享" + errorMsg);
            }
        });
        byte[] bytes = icon.EncodeToPNG();
        // The icon is written to icon.png in persistent storage, overwriting any earlier copy, and
        // that path serves as the image for every platform.
        File.WriteAllBytes(Application.persistentDataPath + "/icon.png", bytes);

        IOSSDK.SetShareCondition("2");
        Social.SetPlatformShareContent(Platform.SINA, text + url, Application.persistentDataPath + "/icon.png", title, url);
        // WEIXIN_CIRCLE takes the text as its title, where the other platforms take title.
        Social.SetPlatformShareContent(Platform.WEIXIN_CIRCLE, text, Application.persistentDataPath + "/icon.png", text, url);
        Social.SetPlatformShareContent(Platform.WEIXIN, text, Application.persistentDataPath + "/icon.png", title, url);
        Social.SetPlatformShareContent(Platform.QZONE, text, Application.persistentDataPath + "/icon.png", title, url);
        Social.SetPlatformShareContent(Platform.QQ, text, Application.persistentDataPath + "/icon.png", title, url);
        Social.OpenShareWithImagePath(platforms, text, Application.persistentDataPath + "/icon.png", sharecallbcak);
    }

	/// <summary>
	/// The native call expects a hidden flag, so show is inverted.
	/// </summary>
	public static void PlayBanner(bool show)
	{
        AdsYuMiBannerUnity.setAdsYuMiViewHidden(!show);
	}

}
