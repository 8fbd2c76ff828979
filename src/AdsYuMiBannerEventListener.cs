/*
 * Logs the banner and interstitial ad events raised by AdsYuMiBannerManager. Handlers are attached
 * in OnEnable and detached in OnDisable as the same ten pairs. The component therefore logs only
 * while it is enabled, and the static events keep no reference to a disabled or destroyed
 * instance. Every handler just writes one fixed line to the Unity log.
 */
using UnityEngine;

public class AdsYuMiBannerEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Any handler added here needs the matching removal in OnDisable, since a handler left on a
    /// static event outlives the component.
    /// </summary>
    void OnEnable()
    {
        AdsYuMiBannerManager.adYuMiDidStartAdEvent += adYuMiDidStartAdEvent;
        AdsYuMiBannerManager.adYuMiDidReceiveAdEvent += adYuMiDidReceiveAdEvent;
        AdsYuMiBannerManager.adYuMiDidFailToReceiveAdEvent += adYuMiDidFailToReceiveAdEvent;
        AdsYuMiBannerManager.adYuMiClickAdEvent += adYuMiClickAdEvent;
        AdsYuMiBannerManager.adYuMiDeleteAdEvent += adYuMiDeleteAdEvent;
        AdsYuMiBannerManager.viewControllerForPresentingInterstitialModalViewEvent += viewControllerForPresentingInterstitialModalViewEvent;
        AdsYuMiBannerManager.YuMIInterstitialDidReceiveAdEvent += YuMIInterstitialDidReceiveAdEvent;
        AdsYuMiBannerManager.YuMIInterstitialEvent += YuMIInterstitialEvent;
        AdsYuMiBannerManager.YuMIInterstitialDidDismissScreenEvent += YuMIInterstitialDidDismissScreenEvent;
        AdsYuMiBannerManager.adapterDidInterstitialClickEvent += adapterDidInterstitialClickEvent;
    }

    void OnDisable()
    {
        AdsYuMiBannerManager.adYuMiDidStartAdEvent -= adYuMiDidStartAdEvent;
        AdsYuMiBannerManager.adYuMiDidReceiveAdEvent -= adYuMiDidReceiveAdEvent;
        AdsYuMiBannerManager.adYuMiDidFailToReceiveAdEvent -= adYuMiDidFailToReceiveAdEvent;
        AdsYuMiBannerManager.adYuMiClickAdEvent -= adYuMiClickAdEvent;
        AdsYuMiBannerManager.adYuMiDeleteAdEvent -= adYuMiDeleteAdEvent;
        AdsYuMiBannerManager.viewControllerForPresentingInterstitialModalViewEvent -= viewControllerForPresentingInterstitialModalViewEvent;
        AdsYuMiBannerManager.YuMIInterstitialDidReceiveAdEvent -= YuMIInterstitialDidReceiveAdEvent;
        AdsYuMiBannerManager.YuMIInterstitialEvent -= YuMIInterstitialEvent;
        AdsYuMiBannerManager.YuMIInterstitialDidDismissScreenEvent -= YuMIInterstitialDidDismissScreenEvent;
        AdsYuMiBannerManager.adapterDidInterstitialClickEvent -= adapterDidInterstitialClickEvent;
    }

    private void adYuMiDidStartAdEvent()
    {
        Debug.Log("adsYuMi,didStartAd");
    }

    private void adYuMiDidReceiveAdEvent()
    {
        Debug.Log("adsYuMi,didReceiveAd");
    }

    /// <summary>
    /// The error text is accepted to match Action&lt;string&gt; but is not logged, so the log shows
    /// only that the banner failed.
    /// </summary>
    private void adYuMiDidFailToReceiveAdEvent(string error)
    {
        Debug.Log("adsYuMi,didFailToReceiveAd");
    }

    private void adYuMiClickAdEvent()
    {
        Debug.Log("adsYuMi,clickAd");
    }

    private void adYuMiDeleteAdEvent()
    {
        Debug.Log("adsYuMi,deleteAd");
    }

    /// <summary>
    /// The interstitial handlers start here. Their log lines share the "interstital" prefix, which
    /// keeps them apart from the "adsYuMi" banner lines.
    /// </summary>
    private void viewControllerForPresentingInterstitialModalViewEvent()
    {
        Debug.Log("interstital, ViewControllerPresentingView");
    }

    private void YuMIInterstitialDidReceiveAdEvent()
    {
        Debug.Log("interstital, DidReceive");

    }

    /// <summary>
    /// Bound to YuMIInterstitialEvent, which carries an error string. This handler logs a failed
    /// interstitial load and drops the text.
    /// </summary>
    private void YuMIInterstitialEvent(string error)
    {
        Debug.Log("interstital, DidFailToReceiveAd");
    }

    private void YuMIInterstitialDidDismissScreenEvent()
    {
        Debug.Log("interstital, DismissScreen");
    }

    private void adapterDidInterstitialClickEvent()
    {
        Debug.Log("interstital, click");
    }

}
