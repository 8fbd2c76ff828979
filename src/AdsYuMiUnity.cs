using UnityEngine;
using System.Runtime.InteropServices;

public class AdsYuMiUnity {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}
    #region  ADSyuMivideo

    //初始化viodeo
    [DllImport("__Internal")]
    private static extern void _initAdsYuMiVideoView(string yumiKey);

    public static void initAdsYuMiVideoView(string yumiKey)
    {
        _initAdsYuMiVideoView(yumiKey);
    }

    //激活viodeo
    [DllImport("__Internal")]
    private static extern void _playVideo();

    public static void playVideo()
    {
        _playVideo();
    }
    #endregion
}
