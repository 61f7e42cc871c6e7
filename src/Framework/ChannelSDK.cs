/*
 * Abstract base for channel integrations, with a lazily created singleton whose concrete type
 * depends on the configured channel ID. Lua-facing drivers and the native message receiver both
 * reach the integration through Instance. The base class routes login failure, logout,
 * switch-login and quit to Lua functions and forwards the Unity game object name to native code.
 * The other operations are empty or return fixed values unless a subclass overrides them.
 */
using UnityEngine;
using System;
using Framework;

namespace Framework
{
public abstract class ChannelSDK
{

    #region public
    private static ChannelSDK _instance;

    public static ChannelSDK Instance
    {
        get
        {
            // The first read builds the instance, so Driver.Instance.Config must already be
            // available by then. After that the same object is returned for the rest of the run.
            if (_instance == null)
                _instance = CreateInstance();

            return _instance;
        }
    }

    /// <summary>
    /// Starts from the default channel and replaces it only when the ID equals one of three
    /// specific channels, so any other value keeps the default. The method also assigns _instance
    /// itself, so the getter stores the same object again.
    /// </summary>
    private static ChannelSDK CreateInstance()
    {
		ChannelID channelID = Driver.Instance.Config._channelID;

		_instance = new DefaultChannelSDK ();
		if (channelID == ChannelID.Qihoo360) {
			_instance = new Qihoo360ChannelSDK ();
		}
		else if (channelID == ChannelID.HeyiJoy) {
			_instance = new HeyiJoyChannelSDK ();
		}
		else if (channelID == ChannelID.YY) {
			_instance = new YYChannelSDK ();
		}

		return _instance;
    }

    protected ChannelSDK ()
    {
    }


    //登陆成功回调
    public System.Action<string> m_KLoginCallback;
    /// <summary>
    /// Stored by CHLSDK_Login; nothing in this base class reads it.
    /// </summary>
    public bool m_bAutoLogin;

    public void CHLSDK_N2L_LoginFailed()
    {
        Driver.Query<ScriptModule>().CallLuaFunction("LoginManager.NativeLoginFailed");
    }

    /// <summary>
    /// Overrides should call this first, because native login responses read m_KLoginCallback from
    /// the singleton.
    /// </summary>
    public virtual void CHLSDK_Login(bool kAutoLogin, System.Action<string> kLoginCallback)
    {
        m_KLoginCallback = kLoginCallback;
        m_bAutoLogin = kAutoLogin;
    }

    public virtual void CHLSDK_InitUnityGameObject(string gameObject)
    {
        ChannelLocal2Native.Shared.L2N_InitUnityGameObject(gameObject);
    }

    public virtual void CHLSDK_Logout()
    {

    }

    public virtual void CHLSDK_N2L_Logout(string args)
    {
        // args is ignored: every native logout maps to the same Lua handler.
        Driver.Query<ScriptModule>().CallLuaFunction("LoginManager.NativeCallLogout");
    }

    public virtual void CHLSDK_UploadUserData(string userData)
    {

    }

    public virtual void CHLSDK_UploadCustomData(string dataType, string data)
    {

    }

    public virtual void CHLSDK_Purchase(string purchaseJsonData)
    {

    }

    public virtual bool CHLSDK_SupportLogout()
    {
        // By default, logout is reported as supported.
        return true;
    }

    public virtual void CHLSDK_N2L_SwitchLogin(string args)
    {
        // In the base class, a switch-login is handled exactly like a logout.
        Driver.Query<ScriptModule>().CallLuaFunction("LoginManager.NativeCallLogout");
    }

    /// <summary>
    /// Native quit game notification.
    /// </summary>
    public virtual void CHLSDK_N2L_QuitGame()
    {
        Driver.Query<ScriptModule>().CallLuaFunction("ChannelSDKUtil.NativeCallApplicationQuit");
    }

    /// <summary>
    /// Shows the account center.
    /// </summary>
    public virtual void CHLSDK_ShowAccountCenter()
    {

    }

	/// <summary>
	/// Share.
	/// </summary>
	public virtual void CHLSDK_Share(string title,string content,string imgUrl,string notifyIcon,string sourceUrl,string wxURL)
    {

    }

    /// <summary>
    /// Gets the channel ID.
    /// </summary>
    /// <returns>The channel ID.</returns>
    public virtual string CHLSDK_GetChannelID()
    {
        return string.Empty;
    }

    /// <summary>
    /// Gets the app ID.
    /// </summary>
    /// <returns>The app ID.</returns>
    public virtual string CHLSDK_GetAppID()
    {
        return string.Empty;
    }
    #endregion
}
}
