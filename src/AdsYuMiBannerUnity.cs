/*
 * Static wrappers over native banner and interstitial functions linked into the iOS player through
 * DllImport("__Internal"). Each public method forwards its arguments to one native function,
 * except getPosition, which calls two. setPosition and releaseAdsYuMiView skip the native call in
 * the macOS editor, while the other wrappers call native code on any platform.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AdsYuMiBannerUnity {

    /// <summary>
    /// The native side receives these banner types as the values 1 and 2.
    /// </summary>
    public enum AdViewYMType
    {
        AdViewYMTypeNormalBanner = 1,
        AdViewYMTypeLargeBanner = 2,
    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
    #region ADSyuMbanner

    [DllImport("__Internal")]
    private static extern void _initAdsYuMiView(AdViewYMType adtype,string yumiKey,bool isStop);
    //初始化广告
    public static void initAdsYuMiView(AdViewYMType adtype, string yumiKey, bool isStop)
    {
        {
            // Only the two defined banner types reach native code. Any other value cast to the
            // enum falls to default, and no banner is initialised.
            switch (adtype)
            {
                case AdViewYMType.AdViewYMTypeNormalBanner:
                    _initAdsYuMiView(AdViewYMType.AdViewYMTypeNormalBanner,yumiKey,isStop);
                    break;
                case AdViewYMType.AdViewYMTypeLargeBanner:
                    _initAdsYuMiView(AdViewYMType.AdViewYMTypeLargeBanner, yumiKey, isStop);
                    break;
                default:
                    break;
            }
        }
    }
    [DllImport("__Internal")]
    private static extern void _Setposition(float x,float y);
    //设置初始坐标
    public static void setPosition(float x,float y)
    {
        if(Application.platform !=RuntimePlatform.OSXEditor)
        {
            _Setposition(x, y);
        }
    }
    //获取初始坐标
    [DllImport("__Internal")]
    private static extern float _Getposition_X();
    [DllImport("__Internal")]
    private static extern float _Getposition_Y();

    /// <summary>
    /// Returns a new two-element array with x at index 0 and y at index 1, read through two
    /// separate native calls.
    /// </summary>
    public static float[] getPosition()
    {
        float[] position = new float[2];
        position[0] = _Getposition_X();
        position[1] = _Getposition_Y();
        return position;
    }
    //控制是否展示
    [DllImport("__Internal")]
    private static extern void _setAdsYuMiViewHidden(bool ishidden);

    /// <summary>
    /// Passing true hides the banner. The flag is also written to the Unity log on every call.
    /// </summary>
    public static void setAdsYuMiViewHidden(bool ishidden)
    {
        Debug.Log("this is log------" + ishidden);
        _setAdsYuMiViewHidden(ishidden);
    }

    [DllImport("__Internal")]
    private static extern bool _GetAdsYuMiViewhidden();

    public static bool getAdsYuMiViewHidden()
    {
        return _GetAdsYuMiViewhidden();
    }

    [DllImport("__Internal")]
    private static extern void _releaseAdsYuMiView();
    //释放广告
    public static void releaseAdsYuMiView()
    {
        if(Application.platform != RuntimePlatform.OSXEditor)
        {
            _releaseAdsYuMiView();
        }
    }
    #endregion
    #region ADSyuMinterstital

    //初始化插屏广告
        [DllImport ("__Internal")]
		private static extern void _initAdsYuMiInterstitalView(string yumiKey,bool isStop);

        /// <summary>
        /// Sets up the interstitial with the given key, and presentAdsYuMiInterstitalView shows it
        /// afterwards.
        /// </summary>
        public static void initAdsYuMiInterstitalView(string yumiKey, bool isStop)
        {
            _initAdsYuMiInterstitalView(yumiKey, isStop);
        }

    //激活插屏广告
        [DllImport ("__Internal")]
		private static extern void _presentAdsYuMiInterstitalView();

        public static void presentAdsYuMiInterstitalView()
        {
            _presentAdsYuMiInterstitalView();
        }
    #endregion
}
