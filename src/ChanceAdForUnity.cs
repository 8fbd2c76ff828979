/*
 * Static wrappers over native calls for banner, interstitial and video ads. Every public method
 * calls its native function only when running as the iOS player and does nothing on other
 * platforms or in the editor, so callers need no platform checks of their own. No state is kept on
 * the managed side, and no order of calls is enforced here.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Object resolves to UnityEngine.Object through the using directive. The class is used only
/// through its static members.
/// </summary>
public class ChanceAdForUnity : Object {

    /// <summary>
    /// 在使用之前调用启动方法
    /// </summary>
    /// <param name="publisherID"></param>
    [DllImport ("__Internal")]
	private static extern void _startSession(string publisherID);

	public static void StartSession(string publisherID)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_startSession(publisherID);
		}
	}

    /// <summary>
    /// 显示Banner
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="position"></param>
    /// <param name="direction"></param>
    [DllImport ("__Internal")]
	private static extern void _showBanner (string placeId, BannerPosition position, BannerMoveDirection direction);

	/// <summary>
	/// The position and direction enum values are passed straight through to the native call.
	/// </summary>
	public static void ShowBanner (string placeId, BannerPosition position, BannerMoveDirection direction)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_showBanner (placeId, position, direction);
		}
	}

    /// <summary>
    /// 影藏Banner
    /// </summary>
    /// <param name="direction"></param>
    [DllImport ("__Internal")]
	private static extern void _removeBanner (BannerMoveDirection direction);

	/// <summary>
	/// Removing the banner takes only a direction; no place id is sent.
	/// </summary>
	public static void RemoveBanner (BannerMoveDirection direction)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_removeBanner (direction);
		}
	}

    /// <summary>
    /// 加载插屏
    /// </summary>
    /// <param name="placeId"></param>
    [DllImport ("__Internal")]
	private static extern void _loadInterstitial(string placeId);

	public static void LoadInterstitial(string placeId)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_loadInterstitial(placeId);
		}
	}

    /// <summary>
    /// 展示插屏
    /// </summary>
    /// <param name="placeId"></param>
    [DllImport ("__Internal")]
	private static extern void _showInterstitial (string placeId);

	public static void ShowInterstitial(string placeId)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_showInterstitial(placeId);
		}
	}

    /// <summary>
    /// 展示视频的方法
    /// </summary>
    /// <param name="placeId"></param>
    /// <param name="portrait"></param>
    [DllImport ("__Internal")]
	private static extern void _showVideoAd (string placeId, bool portrait);

	/// <summary>
	/// The place id and the portrait flag are forwarded unchanged.
	/// </summary>
	public static void ShowVideoAd(string placeId, bool portrait)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_showVideoAd(placeId, portrait);
		}
	}
}
