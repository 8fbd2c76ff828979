// Stand-in for the game's Android activity (the Java side behind UnityPlayer.currentActivity): sign-in,
// share, ads, pay, clipboard and device info, answering through UnitySendMessage to the "MySocial" object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HexPlayer
{
    public static class Activity
    {
        /// <summary>Every call made to the activity: "method(arg1, arg2, ...)".</summary>
        public static List<string> Calls = new List<string>();
        /// <summary>What copyText last put on the clipboard.</summary>
        public static string Clipboard;
        /// <summary>Billing answers unpaid unless a test sets this.</summary>
        public static bool Paid;
        /// <summary>Answer of the share dialog: onResult, onCancel or onError.</summary>
        public static string ShareResult = "onResult";
        /// <summary>Answers of the sign-in dialogs: success / Complete, or cancel / Cancel.</summary>
        public static bool LoginCancelled;
        /// <summary>Set by the Player's `cancel`: the next sign-in or share dialog answers as cancelled.</summary>
        public static bool CancelNext;

        static int serial;

        public static void Install()
        {
            AndroidJavaBridge.Handler = Handle;
        }

        public static void Reset()
        {
            Calls.Clear();
            Clipboard = null;
            Paid = false;
            ShareResult = "onResult";
            LoginCancelled = false;
            CancelNext = false;
        }

        static void Send(string method, string arg)
        {
            EngineLoop.UnitySendMessage("MySocial", method, arg);
        }

        static object Handle(string cls, string method, object[] args)
        {
            Calls.Add(method + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
            Debug.Log("Activity." + Calls[Calls.Count - 1]);
            if (cls != "currentActivity")
            {
                return null;
            }
            switch (method)
            {
                case "loginWX":
                    // The code names this machine's WeChat user and differs per sign-in.
                    Send("WXLoginResult", TakeCancel() || LoginCancelled ? "cancel" : "success|wx" + Machine().ToString("X8") + "-" + (++serial));
                    break;
                case "loginQQ":
                    Send("QQLoginResult", TakeCancel() || LoginCancelled ? "Cancel" : "Complete|{\"openid\":\"QQ" + Machine().ToString("X8") + "\",\"access_token\":\"qqtoken" + (++serial) + "\",\"expires_in\":\"7776000\"}");
                    break;
                case "getQQUserInfo":
                    Send("QQUserInfoResult", "Complete|{\"nickname\":\"QQ玩家\",\"gender\":\"男\",\"figureurl_qq_1\":\"http://qzapp.qlogo.cn/qzapp/app/"
                        + args[0] + "/40\"}");
                    break;
                case "share":
                    Send("onResult", TakeCancel() ? "onCancel" : ShareResult);
                    break;
                case "ShowInsert":
                    if (args.Length > 0 && args[0] is bool && (bool)args[0])
                    {
                        Send("OnInterstitialShow", "");
                    }
                    break;
                case "Pay":
                    string[] fields = (args[0] + "").Split('|');
                    string order = fields.Length > 5 ? fields[fields.Length - 2] : "";
                    Send("OnPayResult", (Paid ? "0|" : "-1|") + order);
                    break;
                case "copyText":
                    Clipboard = args.Length > 0 ? args[0] as string : null;
                    break;
                case "getIMEI":
                    return "86" + Machine().ToString("D13").Substring(0, 13);
                case "getDisplay":
                    return Screen.width + "*" + Screen.height;
                case "getBuildModel":
                    return Environment.MachineName;
                case "getBuildVersion":
                    return Environment.OSVersion.Version.ToString();
            }
            return null;
        }

        /// <summary>A hash of this machine that stays the same from one start to the next, as a device's IMEI does.</summary>
        static uint Machine()
        {
            return (uint)Environment.MachineName.Aggregate(17, (h, c) => h * 31 + c);
        }

        static bool TakeCancel()
        {
            bool cancel = CancelNext;
            CancelNext = false;
            return cancel;
        }
    }
}
