/*
 * Exposes banner and interstitial ad callbacks as static events. Each public method raises one
 * event, passing along the error string for the two failure methods, and does nothing when the
 * event has no subscribers. Subscribers such as AdsYuMiBannerEventListener attach to the static
 * events without holding a reference to this component.
 */
using UnityEngine;
using System;

public class AdsYuMiBannerManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Banner lifecycle events. Only the failure event carries a payload, which is the error text.
    /// </summary>
    public static event Action adYuMiDidStartAdEvent;
    public static event Action adYuMiDidReceiveAdEvent;
    public static event Action<string> adYuMiDidFailToReceiveAdEvent;
    public static event Action adYuMiClickAdEvent;
    public static event Action adYuMiDeleteAdEvent;

    /// <summary>
    /// Interstitial events. YuMIInterstitialEvent is the one among them that carries an error
    /// string.
    /// </summary>
    public static event Action viewControllerForPresentingInterstitialModalViewEvent;
    public static event Action YuMIInterstitialDidReceiveAdEvent;
    public static event Action<string> YuMIInterstitialEvent;
    public static event Action YuMIInterstitialDidDismissScreenEvent;
    public static event Action adapterDidInterstitialClickEvent;


    /// <summary>
    /// Renaming the GameObject to the class name lets anything that looks the object up by name,
    /// such as UnitySendMessage from native code, find it as "AdsYuMiBannerManager".
    /// </summary>
    void Awake()
    {
        gameObject.name = GetType().ToString();
    }

    public void adsYuMIDidStartAd()
    {
        if (null != adYuMiDidStartAdEvent)
        {
            adYuMiDidStartAdEvent();
        }
    }

    public void adsYuMIDidReceiveAd()
    {
        if (null != adYuMiDidReceiveAdEvent)
        {
            adYuMiDidReceiveAdEvent();
        }
    }

    /// <summary>
    /// The error string goes to subscribers unchanged, including when it is null.
    /// </summary>
    public void adsYuMIDidFailToReceiveAd(string error)
    {
        if (null != adYuMiDidFailToReceiveAdEvent)
        {
            adYuMiDidFailToReceiveAdEvent(error);
        }
    }

    public void adsYuMIClickAd()
    {
        if (null != adYuMiClickAdEvent)
        {
            adYuMiClickAdEvent();
        }
    }

    public void viewControllerForPresentingInterstitialModalView()
    {
        if (null != viewControllerForPresentingInterstitialModalViewEvent)
        {
            viewControllerForPresentingInterstitialModalViewEvent();
        }
    }

    public void YuMIInterstitialDidReceiveAd()
    {
        if (YuMIInterstitialDidReceiveAdEvent != null)
        {
            YuMIInterstitialDidReceiveAdEvent();
        }
    }

    /// <summary>
    /// This method raises the interstitial failure event with its error text, and the listener logs
    /// it as a failed load.
    /// </summary>
    public void YuMIInterstitial(string error)
    {
        if (null != YuMIInterstitialEvent)
        {
            YuMIInterstitialEvent(error);
        }
    }

    public void YuMIInterstitialDidDismissScreen()
    {
        if (YuMIInterstitialDidDismissScreenEvent != null)
        {
            YuMIInterstitialDidDismissScreenEvent();
        }
    }

    public void adapterDidInterstitialClick()
    {
        if (null != adapterDidInterstitialClickEvent)
        {
            adapterDidInterstitialClickEvent();
        }
    }

}
