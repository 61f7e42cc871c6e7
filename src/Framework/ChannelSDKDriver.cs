using SLua;
using UnityEngine;
using Framework;

namespace Framework
{
/// <summary>
/// Static facade that Lua calls. Every call goes through ChannelSDK.Instance, so the first call
/// decides which channel SDK is used.
/// </summary>
[CustomLuaClass]
public class ChannelSDKDriver
{
    /// <summary>
    /// Inits the unity game object.
    /// </summary>
    /// <param name="gameObject">Game object.</param>
    public static void InitUnityGameObject(string gameObject)
    {
        ChannelSDK.Instance.CHLSDK_InitUnityGameObject(gameObject);
    }

    /// <summary>
    /// Login the specified callback.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public static void Login(bool autoLogin, LuaFunction callback)
    {
        // Wraps the Lua function so that a native login response, delivered later through the
        // stored callback, reaches Lua. The callback stays in place until the next Login replaces
        // it.
        ChannelSDK.Instance.CHLSDK_Login(autoLogin, (string args) =>
        {
            callback.call(args);
        });
    }

    /// <summary>
    /// Logout this instance.
    /// </summary>
    public static void Logout()
    {
        ChannelSDK.Instance.CHLSDK_Logout();
    }

    /// <summary>
    /// Uploads the user data.
    /// </summary>
    /// <param name="data">Data.</param>
    public static void UploadUserData(string data)
    {
        ChannelSDK.Instance.CHLSDK_UploadUserData(data);
    }

    /// <summary>
    /// Uploads the custom data.
    /// </summary>
    /// <param name="data">Data.</param>
    public static void UploadCustomData(string dataType, string data)
    {
        ChannelSDK.Instance.CHLSDK_UploadCustomData(dataType, data);
    }

    /// <summary>
    /// Purchase with the specified purchase data.
    /// </summary>
    /// <param name="purchaseJsonData">Purchase data.</param>
    public static void Purchase(string purchaseJsonData)
    {
        ChannelSDK.Instance.CHLSDK_Purchase(purchaseJsonData);
    }

    /// <summary>
    /// Shows the account center.
    /// </summary>
    public static void ShowAccountCenter()
    {
        ChannelSDK.Instance.CHLSDK_ShowAccountCenter();
    }

    /// <summary>
    /// Supports the logout.
    /// </summary>
    /// <returns><c>true</c>, if logout is supported, <c>false</c> otherwise.</returns>
    public static bool SupportLogout()
    {
        // The answer comes from the active channel SDK; the base class returns true.
        return ChannelSDK.Instance.CHLSDK_SupportLogout();
    }

	public static void Share(string title,string content,string imgUrl,string notifyIcon,string sourceUrl,string wxURL)
    {
		ChannelSDK.Instance.CHLSDK_Share(title,content,imgUrl,notifyIcon,sourceUrl,wxURL);
    }

    /// <summary>
    /// Gets the channel ID.
    /// </summary>
    /// <returns>The channel ID.</returns>
    public static string GetChannelID()
    {
        return ChannelSDK.Instance.CHLSDK_GetChannelID();
    }

    /// <summary>
    /// Gets the app ID.
    /// </summary>
    /// <returns>The app ID.</returns>
    public static string GetAppID()
    {
        return ChannelSDK.Instance.CHLSDK_GetAppID();
    }

    /// <summary>
    /// Enables the pending button.
    /// </summary>
    /// <param name="enable">enable</param>
    public static void HeyiSDK_EnablePendingButton(bool enable)
    {
        // Call this only when the configured channel is HeyiJoy; otherwise the cast throws
        // InvalidCastException. The same rule applies to every HeyiSDK and HeiyiSDK method below.
        HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
        channelSDK.HeyiSDK_EnablePendingButton(enable);
    }

    /// <summary>
    /// Weibo SDK enable debug mode
    /// </summary>
    /// <param name="enable">enable</param>
    public static void HeyiSDK_WeiboSDKEnableDebugMode(bool enable)
    {
        HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
        channelSDK.HeyiSDK_WeiboEnableDebugMode(enable);
    }

	///  Weibo Register appkey
	///  @param appkey 微博平台应用的ID
	public static void HeyiSDK_WeiboRegisterApp(string appkey){
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeyiSDK_WeiboRegisterApp(appkey);
	}

	///  WXApi Register appkey
	///  @param appkey 微信平台应用的ID
	public static void HeyiSDK_WXApiRegisterApp(string appkey){
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeyiSDK_WXApiRegisterApp(appkey);
	}

	//Game Initialized
	//@param appID 在黑艺平台申请的appid
	//@param channel 渠道名称
	//@param username username
	//@param pwd pwd
	public static void HeiyiSDK_ConfigGameWithAppID(string appID ,string appKey,string appSecret,
		string channel,bool sandbox, string uuid,
		string userName,string pwd)
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		// All eight values are forwarded in the same order they were received.
		channelSDK.HeiyiSDK_ConfigGameWithAppID (appID, appKey, appSecret,
			channel, sandbox, uuid, userName, pwd);
	}
	public static void HeiyiSDK_ConfigLogoutWithCompleteBlock()
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeiyiSDK_ConfigLogoutWithCompleteBlock ();
	}
	public static void HeiyiSDK_LoginWithCompleteBlock()
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeiyiSDK_LoginWithCompleteBlock ();
	}
	public static string HeiyiSDK_Version()
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		return channelSDK.HeiyiSDK_Version ();
	}

	/// <summary>
	/// Inits the SDK.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void HeyiSDK_InitSDK(string gameObject)
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeyiSDK_InitSDK(gameObject);
	}


	public static void HeyiSDK_InitAccountTransplantation(string jsonData)
	{
		HeyiJoyChannelSDK channelSDK = (HeyiJoyChannelSDK)ChannelSDK.Instance;
		channelSDK.HeyiSDK_InitAccountTransplantation(jsonData);
	}
   
	//欢聚时代SDK 初始化
	public static void YYSDK_Init(string gameObject)
	{
		// Call this only when the configured channel is YY; otherwise the cast throws
		// InvalidCastException.
		YYChannelSDK channelSDK = (YYChannelSDK)ChannelSDK.Instance;
		channelSDK.YYSDK_Init(gameObject);
	}

    //添加本地通知
    public static long AddLocalNotification(string title,string content,long seconds)
    {
        // Local notifications skip ChannelSDK and go straight to the Android bridge, so they
        // behave the same on every channel.
        return ChannelLocal2Native.Shared.AddLocalNotification(title, content, seconds);
    }
    

    //移除本地通知
    public static void RemoveLocalNotification(long id)
    {
        // id must be a value previously returned by AddLocalNotification.
        ChannelLocal2Native.Shared.RemoveLocalNotification(id);
    }

    //移除所有本地通知
    public static void RemoveAllLocalNotification()
    {
        // Clears every local notification, including ones added elsewhere in the game.
        ChannelLocal2Native.Shared.RemoveAllLocalNotification();
    }

}
}
