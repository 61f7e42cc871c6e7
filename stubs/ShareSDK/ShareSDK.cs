// Stand-in for the ShareSDK Unity plugin (cn.sharesdk.unity3d): platform set-up and the share editor; a share to an enabled, set-up platform succeeds and is kept in Shares, one not set up fails.
using System.Collections;
using System.Collections.Generic;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        Facebook = 10,
        Twitter = 11,
        WeChat = 22,
        WeChatMoments = 23,
    }

    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
    }

    public enum ContentType
    {
        Webpage = 4,
    }

    public class DevInfo
    {
        public string SortId;
        public int type;
        public bool Enable;
    }

    public class Facebook : DevInfo
    {
        public string ConsumerKey, ConsumerSecret, RedirectUrl;
    }

    public class Twitter : DevInfo
    {
        public string ConsumerKey, ConsumerSecret, CallbackUrl;
    }

    public class WeChat : DevInfo
    {
        public string AppId, AppSecret;
        public bool BypassApproval;
    }

    public class WeChatMoments : WeChat
    {
    }

    public class QZone : DevInfo
    {
        public string AppId, AppKey;
        public bool ShareByAppClient;
    }

    public class SinaWeiboDevInfo : DevInfo
    {
        public string AppKey, AppSecret, RedirectUrl;
        public bool ShareByAppClient;
    }

    public class DevInfoSet
    {
        public Facebook facebook;
        public Twitter twitter;
        public WeChat wechat;
        public WeChatMoments wechatMoments;
        public QZone qzone;
        public SinaWeiboDevInfo sinaweibo;
    }

    public class ShareContent
    {
        internal readonly Hashtable m_params = new Hashtable();

        public void SetText(string text) => m_params["text"] = text;
        public void SetImageUrl(string imageUrl) => m_params["imageUrl"] = imageUrl;
        public void SetTitle(string title) => m_params["title"] = title;
        public void SetTitleUrl(string titleUrl) => m_params["titleUrl"] = titleUrl;
        public void SetSite(string site) => m_params["site"] = site;
        public void SetSiteUrl(string siteUrl) => m_params["siteUrl"] = siteUrl;
        public void SetUrl(string url) => m_params["url"] = url;
        public void SetComment(string comment) => m_params["comment"] = comment;
        public void SetMusicUrl(string musicUrl) => m_params["musicUrl"] = musicUrl;
        public void SetShareType(int shareType) => m_params["type"] = shareType;
    }

    public class ShareSDK
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public static readonly ShareSDK Shared = new ShareSDK();

        public EventHandler shareHandler, authHandler, showUserHandler;

        /// <summary>The content of every share that succeeded, in order.</summary>
        public readonly List<Hashtable> Shares = new List<Hashtable>();

        private readonly DevInfoSet m_devInfo = new DevInfoSet();
        private string m_manager;
        private int m_lastReqID;

        public DevInfoSet GetDevInfoSet()
        {
            return m_devInfo;
        }

        public void Init(string nameOfManager)
        {
            m_manager = nameOfManager;
        }

        /// <summary>The result reaches shareHandler at the end of the frame, as the plugin's callback would.</summary>
        public int ShowShareContentEditor(PlatformType platform, ShareContent content)
        {
            // No share editor is shown, so the user can neither edit nor cancel the content; the
            // plugin opens its editor, but here the result depends only on Init having been called
            // and on the platform's DevInfo being set and enabled.
            int reqID = ++m_lastReqID;
            var d = m_devInfo;
            DevInfo info = System.Array.Find(new DevInfo[] { d.facebook, d.twitter, d.wechat, d.wechatMoments, d.qzone, d.sinaweibo },
                i => i != null && i.Enable && i.type == (int)platform);
            string error = m_manager == null ? "ShareSDK is not initialised" : info == null ? platform + " is not set up" : null;
            if (error == null)
                Shares.Add(content.m_params);
            var data = error == null ? new Hashtable() : new Hashtable { { "error_msg", error } };
            AndroidNative.Activity.Post(() => shareHandler?.Invoke(reqID, error == null ? ResponseState.Success : ResponseState.Fail, platform, data));
            return reqID;
        }
    }
}
