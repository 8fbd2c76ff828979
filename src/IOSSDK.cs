/*
 * Bridges native iOS functions for login authorization, ad readiness and playback, sharing and app
 * rating. Calls that report back all follow one pattern. The public method stores the caller's
 * delegate in a static field, then hands native code a delegate to a static trampoline marked
 * MonoPInvokeCallback, and the trampoline forwards the native result to the stored delegate. Each
 * kind of request has a single static slot, so a newer request replaces the callback of one still
 * pending, and a null callback makes the trampoline drop the result.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using AOT;

public class IOSSDK {

#region 授权
    //获取QQ授权
	[DllImport("__Internal")]
	private static extern void WeChatAuthorize();
	
	[DllImport("__Internal")]
	private static extern void QQAuthorize(AuthDelegate callback);
	
	public delegate void AuthDelegate(string usid, string jonsonData);
	
	/// <summary>
	/// Holds the caller's QQ login callback until AuthCallback runs. Only the callback from the
	/// latest GetQQAuthorize call is kept.
	/// </summary>
	private static AuthDelegate authDelegate = null;
	
	/// <summary>
	/// Takes no callback, so nothing in this method receives the WeChat result.
	/// </summary>
	public static void GetWeChatAuthorize () {
		WeChatAuthorize ();
	}

	public static void GetQQAuthorize (AuthDelegate callback = null) {
		authDelegate = callback;
		QQAuthorize(new AuthDelegate(AuthCallback));
	}
	
	/// <summary>
	/// Under AOT compilation native code can call back only into static methods carrying this
	/// attribute, so a static trampoline is passed in place of the caller's delegate.
	/// </summary>
	[MonoPInvokeCallback(typeof(AuthDelegate))]
	private static void AuthCallback (string usid, string jonsonData) {
		if (authDelegate !=null) {
			authDelegate(usid,jonsonData);
		}
	}

#endregion

#region 多盟广告
    //多盟广告
	[DllImport("__Internal")]
	private static extern void InitDuomengID(string PublisherID);
	
	[DllImport("__Internal")]
	private static extern void ShowDuomengAD(FinishDuoDelegate callback);
	
	[DllImport("__Internal")]
	private static extern void IsDuomengReady(IsDuoDelegate callback);

    // 2017.07.20 添加易米广告
    [DllImport("__Internal")]
    private static extern void IsYumiADReady(IsYumiADDelegate callback);


	private static Action finishDuoDelegate;
	// 播放自定义视频 
	public delegate void FinishDuoDelegate();
	
	private static IsDuoDelegate isDuoDelegate;

    // 2017.07.20 添加易米广告
    private static IsYumiADDelegate isYumiADDelegate;
	// 播放多盟自定义视频
	public delegate void IsDuoDelegate(string stCode);

    // 2017.07.20 添加易米广告
    public delegate void IsYumiADDelegate(string stCode);


	
	[MonoPInvokeCallback(typeof(AuthDelegate))]
	private static void FinishDuoCallBack () {
		if (finishDuoDelegate != null) {
			finishDuoDelegate();
		}
	}
	[MonoPInvokeCallback(typeof(AuthDelegate))]
	private static void IsDuoCallBack (string stCode) {
		if (isDuoDelegate != null) {
			isDuoDelegate(stCode);
		}
	}

    [MonoPInvokeCallback(typeof(AuthDelegate))]
    private static void IsYumiADCallBack(string stCode)
    {
        if (isYumiADDelegate != null)
        {
            isYumiADDelegate(stCode);
        }
    }
	
	
	
	public static void InitDuomeng(string PublisherID) {
		InitDuomengID (PublisherID);
	}
	
	/// <summary>
	/// Stores cb, then asks native code to show the ad. FinishDuoCallBack runs cb when native code
	/// calls back.
	/// </summary>
	public static void ShowDuoAd(Action cb) {
		finishDuoDelegate = cb;
		ShowDuomengAD (new FinishDuoDelegate (FinishDuoCallBack));
	}
	/// <summary>
	/// The status code string from native code reaches callback unchanged.
	/// ReceiveDataFromiOS.DuomengADReady reads "1" as ready.
	/// </summary>
	public static void IsDuoReady(IsDuoDelegate callback = null) {
		Debug.Log ("IsDuoReady");
		isDuoDelegate = callback;
		IsDuomengReady (new IsDuoDelegate (IsDuoCallBack));
	}

    // 2017.07.20 增加易米接口
    public static void IsYuADReady(IsYumiADDelegate callback = null)
    {
        Debug.Log("IsYumiADReady");
        isYumiADDelegate = callback;
        IsYumiADReady(new IsYumiADDelegate(IsYumiADCallBack));
    }
#endregion
#region 交易分享 6角

    [DllImport("__Internal")]
    private static extern void CopyShareURL(string url);

    public static void CopyURL(string url)
    {
        CopyShareURL(url);
    }

    //给个好评
    [DllImport("__Internal")]
    private static extern void _givePrise();

    public static void givePrise()
    {
        _givePrise();
    }

    //返回的代理
    [DllImport("__Internal")]
    private static extern void _SetShareCondition(string Condition);

    /// <summary>
    /// The condition string is passed unchanged. LORVOTEC_IOS sends "1" before a plain share and
    /// "2" before a share with an icon.
    /// </summary>
    public static void SetShareCondition(string Condition)
    {
        _SetShareCondition(Condition);
    }

    [DllImport("__Internal")]
    private static extern void _OpenWX();

    public static void OpenWX()
    {
        _OpenWX();
    }

#endregion

}
