/*
 * Connects this Unity singleton to the hosting Android activity through Unity's Java bridge. Start
 * fetches the current activity from UnityPlayer, then asks it to add a banner and prepare an
 * interstitial with the app ID. PlayInterstitial later asks the activity to show that
 * interstitial. The private on… methods take no arguments, and each only passes a fixed label to
 * the activity's showAndroidLog.
 */
using UnityEngine;

public class AdsMogoDemo : MonoSingleton<AdsMogoDemo>
{

	private AndroidJavaClass jc;
	
	/// <summary>
	/// Assigned only in Start, and every other method calls through it, so calling any of them
	/// before Start throws a null reference.
	/// </summary>
	private AndroidJavaObject jo;
	
	/// <summary>
	/// Passed as the second argument of addBannerAd to choose where the banner goes; its meaning is
	/// up to the Java side.
	/// </summary>
	private string LOCATION_BOTTOM = "isBottom";
	
	//Android平台调用的参数，需要调用Start()
	private string MOGO_ID = "YOUR_ADSMOGO_APP_ID"; //开发者后台申请的app的ID
	
	// Use this for initialization
	void Start()
	{
		
		jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		
		// Start makes every call on this activity object, so the Java methods named below must
		// exist on it.
		jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		
		//调用Android上的初始化view的方法，
		PlayBanner();
		
		//调用Android上的初始化Interstitial的方法，
		InitInterstitial ();
	}
	
	public void PlayBanner()
	{
		jo.Call("addBannerAd", MOGO_ID,LOCATION_BOTTOM);
		Debug.Log ("PlayBanner!!!!!!");
	}

	public void PlayInterstitial()
	{
		// Needs initInterstitialAd to have run first, which Start does.
		jo.Call("showInterstitialAd");
	}
	
	public void InitInterstitial()
	{
		jo.Call("initInterstitialAd", MOGO_ID);
		Debug.Log ("Interstitial!!!!!!");
	}
	
	//连接Android上的回调接口
	private void onAdsMogoRequestAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoRequestAd");
	}
	
	private void onAdsMogoReceiveAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoReceiveAd");
	}
	
	private void onAdsMogoRealClickAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoRealClickAd");
	}
	
	private void onAdsMogoFailedReceiveAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoFailedReceiveAd");
	}
	
	private void onAdsMogoCloseMogoDialog()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoCloseMogoDialog");
	}
	
	private void onAdsMogoCloseAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoCloseAd");
	}
	
	private void onAdsMogoClickAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogoClickAd");
	}

	private void onAdsMogogetCustomEvemtPlatformAdapterClass()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogogetCustomEvemtPlatformAdapterClass");
	}
	
	private void onShowInterstitialScreen()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onShowInterstitialScreen");
	}
	
	private void onInterstitialStaleDated()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onInterstitialStaleDated");
	}
	
	private void onInterstitialGetView()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onInterstitialGetView");
	}

	private void onInterstitialCloseAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onInterstitialCloseAd");
	}
	
	private void onInterstitialClickCloseButtonAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onInterstitialClickCloseButtonAd");
	}
	
	private void onInterstitialClickAd()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onInterstitialClickAd");
	}
	
	private void onAdsMogogetInterstitialCustomEvemtPlatformAdapterClass()
	{
		jo.Call ("showAndroidLog", "Uniy Demo onAdsMogogetInterstitialCustomEvemtPlatformAdapterClass");
	}
}
