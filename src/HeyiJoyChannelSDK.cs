/*
 * Connects the generic ChannelSDK hooks to a native bridge reached through
 * ChannelLocal2Native.Shared. Login, Purchase and ShowAccountCenter run the base logic first and
 * then forward to native. Logout and the upload, share and ID calls skip base and forward
 * directly. Native-to-local callbacks (the N2L methods) stay in managed code: SwitchLogin and
 * QuitGame only defer to base, while Logout hands control to a Lua function. The extra
 * HeyiSDK_/HeiyiSDK_ methods pass setup and query calls straight through, and the class keeps no
 * state of its own.
 */
using UnityEngine;
using System;
using Framework;

public class HeyiJoyChannelSDK : ChannelSDK 
{
	public HeyiJoyChannelSDK (){

	}

    /// <summary>
    /// Only defers to base; no native call is made here, so switch-login handling is whatever
    /// ChannelSDK does.
    /// </summary>
    override public void CHLSDK_N2L_SwitchLogin(string args)
    {
        base.CHLSDK_N2L_SwitchLogin(args);
    }

    override public void CHLSDK_ShowAccountCenter () 
	{
		base.CHLSDK_ShowAccountCenter ();

		ChannelLocal2Native.Shared.L2N_ShowAccountCenter ();
	}

    override public void CHLSDK_N2L_QuitGame()
    {
        base.CHLSDK_N2L_QuitGame();
    }

    /// <summary>
    /// Only the auto-login flag crosses to native; the callback goes to base alone, so the native
    /// side never receives it.
    /// </summary>
    override public void CHLSDK_Login(bool kAutoLogin, Action<string> kLoginCallback)
    {
        base.CHLSDK_Login(kAutoLogin, kLoginCallback);

        ChannelLocal2Native.Shared.L2N_Login(kAutoLogin);
    }

    override public void CHLSDK_Purchase(string purchaseJsonData)
    {
        base.CHLSDK_Purchase(purchaseJsonData);

        ChannelLocal2Native.Shared.L2N_Purchase(purchaseJsonData);
    }

    /// <summary>
    /// Unlike Login and Purchase, base is not called before the native logout.
    /// </summary>
    override public void CHLSDK_Logout()
    {
        ChannelLocal2Native.Shared.L2N_Logout();
    }

    /// <summary>
    /// The args string is ignored; the logout notice reaches the scripts by calling the Lua
    /// function by its name.
    /// </summary>
    override public void CHLSDK_N2L_Logout(string args)
    {
        ScriptModule module = Driver.Query<ScriptModule>();
        module.CallLuaFunction("LoginManager.NativeCallLogout");
    }

    override public void CHLSDK_UploadUserData(string userData)
    {
        ChannelLocal2Native.Shared.L2N_UploadUserData(userData);
    }

    override public void CHLSDK_UploadCustomData(string dataType, string data)
    {
        ChannelLocal2Native.Shared.L2N_UploadCustomData(dataType, data);
    }

    /// <summary>
    /// Logout support is decided by the native side on every call, not cached here.
    /// </summary>
    override public bool CHLSDK_SupportLogout()
    {
        return ChannelLocal2Native.Shared.L2N_SupportLogout();
    }

    public void HeyiSDK_InitSDK(string gameObject)
    {
        ChannelLocal2Native.Shared.L2N_HeyiSDKInit(gameObject);
    }

    public void HeyiSDK_EnablePendingButton(bool enable)
    {
        ChannelLocal2Native.Shared.L2N_HeyiSDKEnablePendingButton(enable);
    }

    public void HeyiSDK_WeiboEnableDebugMode(bool enable)
    {
        ChannelLocal2Native.Shared.L2N_WeiboEnableDebugMode(enable);
    }

    public void HeyiSDK_WeiboRegisterApp(string appkey)
    {
        ChannelLocal2Native.Shared.L2N_WeiboRegisterApp(appkey);
    }

    public void HeyiSDK_WXApiRegisterApp(string appkey)
    {
        ChannelLocal2Native.Shared.L2N_WXApiRegisterApp(appkey);
    }

    /// <summary>
    /// All eight values, including the sandbox flag and account fields, are forwarded unchanged and
    /// in the same order.
    /// </summary>
    public void HeiyiSDK_ConfigGameWithAppID(string appID, string appKey, string appSecret, string channel, bool sandbox, string uuid, string userName, string pwd)
    {
        ChannelLocal2Native.Shared.L2N_ConfigGameWithAppID(appID, appKey, appSecret, channel, sandbox, uuid, userName, pwd);
    }

    public void HeiyiSDK_ConfigLogoutWithCompleteBlock()
    {
        ChannelLocal2Native.Shared.L2N_ConfigLogoutWithCompleteBlock();
    }

    public void HeiyiSDK_LoginWithCompleteBlock()
    {
        ChannelLocal2Native.Shared.L2N_HeiyiSDK_LoginWithCompleteBlock();
    }

    /// <summary>
    /// Returns whatever string the native bridge reports, without checks.
    /// </summary>
    public string HeiyiSDK_Version()
    {
        return ChannelLocal2Native.Shared.L2N_HeiyiSDK_Version();
    }

    override public void CHLSDK_Share(string title, string content, string imgUrl, string notifyIcon, string sourceUrl, string wxURL)
    {
        ChannelLocal2Native.Shared.L2N_Share(title, content, imgUrl, notifyIcon, sourceUrl, wxURL);
    }

    override public string CHLSDK_GetChannelID()
    {
        return ChannelLocal2Native.Shared.L2N_GetChannelID();
    }

    override public string CHLSDK_GetAppID() {
        return ChannelLocal2Native.Shared.L2N_GetAppID();
    }

    public void HeyiSDK_InitAccountTransplantation(string jsonData)
    {
        ChannelLocal2Native.Shared.L2N_HeyiSDK_InitAccountTransplantation(jsonData);
    }
}
