// Stand-in for the Java side of the phone: the game's Android activity (billing, share, web view, push, 360 login, more games, exit, version and channel).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    // Answers through UnitySendMessage, as the Java SDKs do; never grants goods itself.
    public static class GameActivity
    {
        public const string ClassName = "com.unity3d.player.UnityPlayerActivity";

        /// <summary>Billing answers unpaid unless a test sets this.</summary>
        public static bool BillingPaid;

        /// <summary>What the game asked of the activity, one "Method(arg, arg)" a call (each also logged).</summary>
        public static readonly List<string> Calls = new List<string>();

        static string s_PayObject, s_PayMethod;
        static bool s_ConfigPending;

        internal static object Call(string method, object[] args)
        {
            string call = method + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("Android: " + call);
            switch (method)
            {
                case "Init":
                    // The billing plugin starts: remember where purchase results go; the channel config follows once the game names its user.
                    s_PayObject = (string)args[0];
                    s_PayMethod = (string)args[1];
                    s_ConfigPending = true;
                    return null;
                case "Billing":
                    // the payment's result comes back on a later frame, as the phone's billing answers after its dialog
                    GameObject payer = GameObject.Find(s_PayObject);
                    payer.GetComponent<MonoBehaviour>().StartCoroutine(Answer(payer, s_PayMethod, (BillingPaid ? "SUCCESS;0;" : "FAILED;-1;") + args[0]));
                    return null;
                case "UserIdInit":
                    if (s_ConfigPending)
                    {
                        s_ConfigPending = false;
                        string use360 = Setting("GAME_360SDK", "false");
                        UnitySendMessage("ServerControl", "CallBackJava", "runner;runner-secret;http://config.example/2.0/manager_channel_name.php;" + Setting("GAME_DB_ENV", "PRD") + ";" + use360);
                        if (use360 == "true") UnitySendMessage("LayoutManager4360SDK", "QHLoginMsg", "1");
                    }
                    return null;
                case "Exit":
                    // No exit dialog of its own in this channel: the game shows its exit tip.
                    UnitySendMessage("InitPanel", "DefaultExit", "");
                    return null;
                case "ShareWeixin": case "ShareWeixinCIRCLE": case "ShareQQZone": case "ShareSina": case "ShareTencentWB":
                    UnitySendMessage("FinishPanel", "OnSharedCallback", "SUCCESS");
                    return null;
                case "GetMobileType": return 1;
                case "GetVersionName": return Setting("GAME_VERSION_NAME", "1.7");
                case "GetVersionCode": return int.Parse(Setting("GAME_VERSION_CODE", "17"));
                case "GetChannelID": return Setting("GAME_CHANNEL", "unknown");
                case "InitWebView": case "OpenURL": case "More": case "SetPushTime": case "YKLoading": case "ShowBaiduPause":
                case "onUseItem": case "onSelfItem": case "onSelfItemOnce":
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + ClassName + "." + method);
        }

        static System.Collections.IEnumerator Answer(GameObject go, string methodName, string message)
        {
            yield return null;
            go.SendMessage(methodName, message);
        }

        static string Setting(string name, string fallback) { return Environment.GetEnvironmentVariable(name) ?? fallback; }

        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) { Debug.LogWarning("SendMessage: object " + objectName + " not found!"); return; }
            go.SendMessage(methodName, message);
        }
    }
}
