// Stand-in for the game's Android activity (UnityPlayer.currentActivity) and UnityPlayer.UnitySendMessage: channel SDK, push token, local notifications, crash-report set-up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidNative
{
    public static class Activity
    {
        /// <summary>Host setting (ANDROID_ACCOUNT): the login answer of the channel's login screen (its account data); null means login fails.</summary>
        public static string Account = Environment.GetEnvironmentVariable("ANDROID_ACCOUNT");

        /// <summary>Host settings (ANDROID_CHANNEL_ID, ANDROID_APP_ID): the ids from the APK's channel configuration.</summary>
        public static string ChannelId = Environment.GetEnvironmentVariable("ANDROID_CHANNEL_ID") ?? "", AppId = Environment.GetEnvironmentVariable("ANDROID_APP_ID") ?? "";

        /// <summary>The push service's token for this install.</summary>
        public static readonly string DeviceToken = Guid.NewGuid().ToString("N");

        /// <summary>Every call received, as "Method|arg|arg...".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Scheduled local notifications by id: "title|content|seconds".</summary>
        public static readonly Dictionary<long, string> Notifications = new Dictionary<long, string>();

        private static readonly List<Action> s_outbox = new List<Action>();
        private static string s_receiver;
        private static long s_lastNotification;

        static Activity()
        {
            EngineLoop.EndOfFrame += Deliver;
        }

        internal static object Call(string method, object[] args)
        {
            args = args ?? new object[0];
            lock (Calls)
                Calls.Add(method + (args.Length > 0 ? "|" + string.Join("|", args) : ""));
            switch (method)
            {
                case "InitUnityGameObject":
                    // The push service registered at start; its token goes to the object Unity named.
                    s_receiver = (string)args[0];
                    Reply("OnGetDeviceTokenSuccess", DeviceToken);
                    return null;
                case "Login":
                    Reply(Account != null ? "N2L_LoginResp" : "N2L_LoginFailed", Account ?? "");
                    return null;
                case "Logout":
                    Reply("N2L_OnLogOut", "");
                    return null;
                case "SupportLogout":
                    return "true";
                case "GetChannelID":
                    return ChannelId;
                case "GetAppID":
                    return AppId;
                case "AddLocalNotification":
                    lock (Notifications)
                    {
                        Notifications[++s_lastNotification] = args[0] + "|" + args[1] + "|" + args[2];
                        return s_lastNotification;
                    }
                case "CancelLocalNotification":
                    lock (Notifications)
                        Notifications.Remove((long)args[0]);
                    return null;
                case "CancelAllLocalNotification":
                    lock (Notifications)
                        Notifications.Clear();
                    return null;
                case "UploadRoleData":
                case "UploadCustomData":
                case "ShowAccountCenter":
                case "Share":
                case "InitAccountTransplantation":
                case "initCrashReport":
                case "Purchase": // the pay screen never completes here: no purchase answer is sent
                    return null;
            }
            if (!RongCloud.Call(method, args))
                Debug.LogWarning("Native activity has no method " + method);
            return null;
        }

        /// <summary>A reply to the object named through InitUnityGameObject.</summary>
        internal static void Reply(string method, string message)
        {
            ReplyTo(s_receiver, "InitUnityGameObject", method, message);
        }

        /// <summary>A reply to the receiver that the init call named; dropped with a warning while none is named.</summary>
        internal static void ReplyTo(string receiver, string init, string method, string message)
        {
            if (receiver == null)
                Debug.LogWarning("Native reply " + method + " dropped: " + init + " was not called");
            else
                UnitySendMessage(receiver, method, message);
        }

        /// <summary>As Java's UnityPlayer.UnitySendMessage: delivered on the main thread at the end of the frame.</summary>
        public static void UnitySendMessage(string gameObject, string method, string message)
        {
            Post(() =>
            {
                var go = GameObject.Find(gameObject);
                if (go == null)
                    Debug.LogWarning("UnitySendMessage: object " + gameObject + " not found");
                else
                    go.SendMessage(method, message);
            });
        }

        /// <summary>Work the Java side hands to Unity's main thread (SDK callbacks), run at the end of the frame.</summary>
        internal static void Post(Action action)
        {
            lock (s_outbox)
                s_outbox.Add(action);
        }

        private static void Deliver()
        {
            Action[] due;
            lock (s_outbox)
            {
                due = s_outbox.ToArray();
                s_outbox.Clear();
            }
            foreach (var a in due)
                a();
        }
    }
}
