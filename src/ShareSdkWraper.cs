/*
 * Exposes ShareSDK setup, sharing and result callbacks to Lua as static methods through SLua's
 * CustomLuaClass. Each Android platform initialiser builds a platform info object, copies its
 * arguments in, forces Enable on and stores it in one slot of ShareSDK.Shared's dev info set. The
 * matching _Ios methods have empty bodies and change nothing. DoShare opens the share editor. The
 * three result registrations each wrap a Lua function in a ShareSDK event handler that fires it
 * once and then releases it. The candy and link getters return fixed values.
 */
using System;
using UnityEngine;
using cn.sharesdk.unity3d;
using SLua;
using System.Collections;

[CustomLuaClass]
public class ShareSdkWraper
{
    /// <summary>
    /// Calling this again replaces the facebook slot with a new object, so only the last
    /// configuration is kept.
    /// </summary>
    public static void InitPlatform_Facebook_Android(string SortId, int type, string ConsumerKey, string ConsumerSecret, string RedirectUrl)
    {
        Debug.Log(string.Empty);
        cn.sharesdk.unity3d.Facebook platform = new cn.sharesdk.unity3d.Facebook();
        platform.SortId = SortId;
        platform.type = type;
        platform.ConsumerKey = ConsumerKey;
        platform.ConsumerSecret = ConsumerSecret;
        platform.RedirectUrl = RedirectUrl;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().facebook = platform;
    }
    public static void InitPlatform_Facebook_Ios(int type, string api_key, string app_secret, string auth_type, string display_name)
    {

    }

    public static void InitPlatform_Twitter_Android(string SortId, int type, string ConsumerKey, string ConsumerSecret, string CallbackUrl)
    {
        cn.sharesdk.unity3d.Twitter platform = new cn.sharesdk.unity3d.Twitter();
        platform.SortId = SortId;
        platform.type = type;
        platform.ConsumerKey = ConsumerKey;
        platform.ConsumerSecret = ConsumerSecret;
        platform.CallbackUrl = CallbackUrl;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().twitter = platform;
    }

    public static void InitPlatform_Twitter_Ios(int type, string consumer_key, string consumer_secret, string redirect_uri)
    {

    }

    public static void InitPlatform_WeChat_Android(string SortId, int type, string AppId, string AppSecret, bool BypassApproval)
    {
        cn.sharesdk.unity3d.WeChat platform = new cn.sharesdk.unity3d.WeChat();
        platform.SortId = SortId;
        platform.type = type;
        platform.AppId = AppId;
        platform.AppSecret = AppSecret;
        platform.BypassApproval = BypassApproval;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().wechat = platform;
    }

    public static void InitPlatform_WeChat_Ios(int type, string app_id, string app_secret)
    {

    }

    public static void InitPlatform_WeChatMoment_Android(string SortId, int type, string AppId, string AppSecret, bool BypassApproval)
    {
        cn.sharesdk.unity3d.WeChatMoments platform = new cn.sharesdk.unity3d.WeChatMoments();
        platform.SortId = SortId;
        platform.type = type;
        platform.AppId = AppId;
        platform.AppSecret = AppSecret;
        platform.BypassApproval = BypassApproval;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().wechatMoments = platform;
    }

    public static void InitPlatform_WeChatMoment_Ios(int type, string app_id, string app_secret)
    {
    }

    public static void InitPlatform_QZone_Android(string SortId, int type, string AppId, string AppKey, bool ShareByAppClient)
    {
        cn.sharesdk.unity3d.QZone platform = new cn.sharesdk.unity3d.QZone();
        platform.SortId = SortId;
        platform.type = type;
        platform.AppId = AppId;
        platform.AppKey = AppKey;
        platform.ShareByAppClient = ShareByAppClient;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().qzone = platform;
    }

    public static void InitPlatform_QZone_Ios(int type, string app_id, string app_key, string auth_type)
    {
    }

    /// <summary>
    /// Parameter order differs from the other initialisers: type comes before SortId, so Lua
    /// callers must swap them for this one.
    /// </summary>
    public static void InitPlatform_SinaWeibo_Android(int type, string SortId, string AppKey, string AppSecret, string RedirectUrl, bool ShareByAppClient)
    {
        cn.sharesdk.unity3d.SinaWeiboDevInfo platform = new cn.sharesdk.unity3d.SinaWeiboDevInfo();
        platform.type = type;
        platform.SortId = SortId;
        platform.AppKey = AppKey;
        platform.AppSecret = AppSecret;
        platform.RedirectUrl = RedirectUrl;
        platform.ShareByAppClient = ShareByAppClient;
        platform.Enable = true;
        ShareSDK.Shared.GetDevInfoSet().sinaweibo = platform;
    }

    public static void InitPlatform_SinaWeibo_Ios(int type, string app_key, string app_secret, string redirect_uri, string auth_type)
    {

    }

    /// <summary>
    /// The name is passed to ShareSDK.Shared.Init unchanged.
    /// </summary>
    public static void Init(string nameOfShareSDKManager)
    {
        cn.sharesdk.unity3d.ShareSDK.Shared.Init(nameOfShareSDKManager);
    }

    /// <summary>
    /// Every text field is set even when empty, and the share type is always Webpage whatever the
    /// platform.
    /// </summary>
    public static void DoShare(PlatformType platformType, string imgUrl, string contentOfShare,
        string titleOfShare, string titleUrl, string site, string siteUrl, string url, string comment, string musicUrl)
    {
        ShareSDK ssdk = ShareSDK.Shared;
        ShareContent content = new ShareContent();
        content.SetText(contentOfShare);
        content.SetImageUrl(imgUrl);
        content.SetTitle(titleOfShare);
        content.SetTitleUrl(titleUrl);
        content.SetSite(site);
        content.SetSiteUrl(siteUrl);
        content.SetUrl(url);
        content.SetComment(comment);
        content.SetMusicUrl(musicUrl);
        content.SetShareType((int)ContentType.Webpage);
        ssdk.ShowShareContentEditor(platformType, content);
    }

    /// <summary>
    /// Setting the handler replaces any earlier share handler, so only the latest Lua function is
    /// notified.
    /// </summary>
    public static void OnShareResultHandler(LuaFunction func)
    {
        ShareSDK.EventHandler shareHandler = delegate(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (func != null)
            {
                string resultString = string.Empty;
                // Entries follow Hashtable order, which is not defined; a result {a=1, b=2} builds
                // "a=1:b=2:" in either order.
                foreach (DictionaryEntry entry in result)
                {
                    resultString = resultString + entry.Key + "=" + entry.Value + ":";
                }
                // Drops the trailing ':', so "a=1:b=2:" becomes "a=1:b=2"; an empty result stays
                // an empty string and skips the trim.
                if (resultString.Length > 0)
                {
                    resultString = resultString.Substring(0, resultString.Length - 1);
                }
                // The state and platform enums are sent to Lua as plain ints.
                func.call(null,
                    reqID, (int)state, (int)type, resultString);
                // func is captured by the closure, so after it is disposed and nulled, later
                // events on this handler skip the body; Lua must register again to hear the next
                // result.
                func.Dispose();
                func = null;
            }
        };
        ShareSDK.Shared.shareHandler = shareHandler;
    }

    /// <summary>
    /// Works like the share handler but never trims, so Lua gets the trailing ':', for example
    /// "a=1:b=2:".
    /// </summary>
    public static void OnAuthResultHandler(LuaFunction func)
    {
        ShareSDK.EventHandler authHandler = delegate(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (func != null)
            {
                string resultString = string.Empty;
                foreach (DictionaryEntry entry in result)
                {
                    resultString = resultString + entry.Key + "=" + entry.Value + ":";
                }
                func.call(null,
                    reqID, (int)state, (int)type, resultString);
                func.Dispose();
                func = null;
            }
        };
        ShareSDK.Shared.authHandler = authHandler;
    }

    /// <summary>
    /// Same one-shot pattern as the auth handler, with the trailing ':' kept, and it replaces
    /// ShareSDK's showUserHandler.
    /// </summary>
    public static void OnGetUserInfoResultHandler(LuaFunction func)
    {
        ShareSDK.EventHandler showUserHandler = delegate(int reqID, ResponseState state, PlatformType type, Hashtable result)
        {
            if (func != null)
            {
                string resultString = string.Empty;
                foreach (DictionaryEntry entry in result)
                {
                    resultString = resultString + entry.Key + "=" + entry.Value + ":";
                }
                func.call(null,
                   reqID, (int)state, (int)type, resultString);
                func.Dispose();
                func = null;
            }
        };
        ShareSDK.Shared.showUserHandler = showUserHandler;
    }

    /// <summary>
    /// Returns the constant 10 on every call; no stored count is read.
    /// </summary>
    public static int GetTodayEarnedCandyNum()
    {
        return 10;
    }

    /// <summary>
    /// Returns the constant 21 on every call.
    /// </summary>
    public static int GetAccumulateEarnedCandyNum()
    {
        return 21;
    }

    /// <summary>
    /// Returns a fixed literal string, not a generated link.
    /// </summary>
    public static string GetSpecificLink()
    {
        return "www.baidu.com";
    }

    public static void SaveToPhotoAlbum()
    {

    }
}
