/*
 * Fallback channel used when the configured ID matches no specific channel. Login succeeds at once
 * with an empty string, logout calls the Lua logout handler directly, and the remaining overrides
 * do nothing.
 */
using System;
using UnityEngine;
using Framework;

public class DefaultChannelSDK:	ChannelSDK
{
	public DefaultChannelSDK():base()
	{
	}

	public override void CHLSDK_Login (bool kAutoLogin,System.Action<string> kLoginCallback)
	{

        // The base call must come first so m_KLoginCallback is set before it is invoked
        // synchronously on the next line.
        base.CHLSDK_Login(kAutoLogin, kLoginCallback);
		m_KLoginCallback (string.Empty);
	}

	public override void CHLSDK_Logout ()
	{
		Driver.Query<ScriptModule> ().CallLuaFunction ("LoginManager.NativeCallLogout");
	}

	public override void CHLSDK_Purchase (string productID)
	{
	}

	public override void CHLSDK_N2L_SwitchLogin(string args)
	{
	}

	public override void CHLSDK_N2L_QuitGame()
	{
	}

	public override void CHLSDK_UploadUserData(string userData)
	{
	}
}
