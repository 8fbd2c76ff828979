/*
 * Reads four device strings from the current Android activity through Unity's JNI bridge and
 * caches them in static fields; Init makes the Java calls, and each getter only returns its field,
 * which stays null until Init has run.
 */
using UnityEngine;

/// <summary>
/// The device facts the BI report and TalkingData send, asked once of the Android activity.
/// </summary>
public class GetSystemInfo
{
    static string imei;
    static string display;
    static string buildModel;
    static string buildVersion;

    public static void Init()
    {
        // The using blocks free the Java references once the four calls are done; the strings they
        // return are ordinary C# strings and outlive those references.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                imei = jo.Call<string>("getIMEI");
                display = jo.Call<string>("getDisplay");
                buildModel = jo.Call<string>("getBuildModel");
                buildVersion = jo.Call<string>("getBuildVersion");
            }
        }
    }

    public static string GetIMEI()
    {
        return imei;
    }

    public static string GetDisplay()
    {
        return display;
    }

    public static string GetBuildModel()
    {
        return buildModel;
    }

    public static string GetBuildVersion()
    {
        return buildVersion;
    }
}
