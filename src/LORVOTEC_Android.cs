/*
 * Android-side helpers. Start begins the analytics sessions and sets the account id from the
 * device IMEI. Pausing and resuming end and restart the game-analytics session, and the static
 * methods forward sharing and banner display to MySocial.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.IO;
using System.Security.Cryptography;

public class LORVOTEC_Android : MonoBehaviour {
	/// <summary>
	/// Set by PlayVideo, which replaces any action stored earlier.
	/// </summary>
	public static Action finishVideoCallBack=null;
	void Start () {
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_ANDROID_APP_KEY","应用宝1.4.9");

		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "应用宝1.4.9");
		TDGAAccount.SetAccount(GetSystemInfo.GetIMEI());
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			TalkingDataGA.OnEnd();
		} else {
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "应用宝1.4.9");
		}
	}

	void OnDestroy()
	{
		TalkingDataGA.OnEnd();
	}

	public static void PlayVideo(Action todo)
	{
		finishVideoCallBack = todo;
	}

	public static void Share(string text,string url,Action cb)
	{
		if (GameControl.ModeType != 2 || !GameControl.isWin)
		{
			MySocial.Share("六角拼拼",text,Global.ShareImageName, url,cb);
		}
		else
		{
		    // After a win in mode 2 the opponent's name and the win streak go in front of the share text, for
		    // example "我击败了X,已连续击败3人" followed by a newline and the text.
		    MySocial.Share("六角拼拼","我击败了"+AIView.instance.name.text+",已连续击败"+Global.SerialWin + "人\n"+text, Global.ShareImageName, url, cb);
		}
	}

	/// <summary>
	/// The icon is saved as a PNG to icon.png in persistent storage, overwriting any earlier file,
	/// and MySocial.Share3 receives that path rather than the texture.
	/// </summary>
	public static void Share3(string title,string text,Texture2D icon,string url, Action cb)
	{
		byte[] bytes = icon.EncodeToPNG();
		File.WriteAllBytes (Application.persistentDataPath + "/icon.png", bytes);
		MySocial.Share3(title, text, Application.persistentDataPath + "/icon.png", url, cb);
	}

	public static void PlayBanner(bool show)
	{
		MySocial.ShowBanner(show);
	}
}
