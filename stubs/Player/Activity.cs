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
        }

        static void Send(string method, string arg)
        {
            EngineLoop.UnitySendMessage("MySocial", method, arg);
        }

        static object Handle(string cls, string method, object[] args)
        {
            Calls.Add(method + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
            if (cls != "currentActivity")
            {
                return null;
            }
            switch (method)
            {
                case "loginWX":
                    Send("WXLoginResult", LoginCancelled ? "cancel" : "success|wxcode" + (++serial));
                    break;
                case "loginQQ":
                    Send("QQLoginResult", LoginCancelled ? "Cancel" : "Complete|{\"openid\":\"QQ" + Machine() + "\",\"access_token\":\"qqtoken" + (++serial) + "\",\"expires_in\":\"7776000\"}");
                    break;
                case "getQQUserInfo":
                    Send("QQUserInfoResult", "Complete|{\"nickname\":\"QQ玩家\",\"gender\":\"男\",\"figureurl_qq_1\":\"http://qzapp.qlogo.cn/qzapp/app/"
                        + args[0] + "/40\"}");
                    break;
                case "share":
                    Send("onResult", ShareResult);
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
                    // A hash that stays the same from one start to the next, as a device's IMEI does.
                    return "86" + ((uint)Environment.MachineName.Aggregate(17, (h, c) => h * 31 + c)).ToString("D13").Substring(0, 13);
                case "getDisplay":
                    return Screen.width + "*" + Screen.height;
                case "getBuildModel":
                    return Environment.MachineName;
                case "getBuildVersion":
                    return Environment.OSVersion.Version.ToString();
            }
            return null;
        }

        static string Machine()
        {
            return ((uint)Environment.MachineName.GetHashCode()).ToString("X8");
        }
    }
}
