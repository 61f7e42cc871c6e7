/*
 * MonoBehaviour whose methods are meant to be called from native code with string messages. It
 * relays login, login failure, switch-login, logout and quit events to the ChannelSDK singleton,
 * where they reach the stored login callback or Lua handlers.
 */
using UnityEngine;
using Framework;
/// <summary>
/// 这个脚本时为了方便操作native 写的MB脚本，
/// 当程序需要与native 程序通讯时调用。
/// </summary>
public class ChannelSDKNative2Local : MonoBehaviour
{
    public void N2L_LoginResp(string args)
    {
        Debug.Log("N2L_LoginResp:" + args);
        // The callback exists only after CHLSDK_Login has stored it. A response that arrives
        // before then is logged and dropped.
        if (ChannelSDK.Instance.m_KLoginCallback != null)
            ChannelSDK.Instance.m_KLoginCallback(args);
    }

    public void N2L_LoginFailed(string args)
    {
        Debug.Log("登录失败");
		// The failure details in args are not passed on. The Lua failure handler takes no
		// arguments.
		ChannelSDK.Instance.CHLSDK_N2L_LoginFailed();
    }

    public void N2L_ApplicationQuit()
    {
        ChannelSDK.Instance.CHLSDK_N2L_QuitGame();
    }

    public void N2L_SwitchLoginResp(string args)
    {
        Debug.Log("N2L_SwitchLoginResp:" + args);
        ChannelSDK.Instance.CHLSDK_N2L_SwitchLogin(args);
    }

    public void N2L_OnLogOut(string args)
    {
        Debug.Log("@@@@@Logout");
		ChannelSDK.Instance.CHLSDK_N2L_Logout(args);
    }

    public void AndroidLogResp(string msg)
    {
        Debug.Log(msg);
    }

    public void N2L_OnPurchaseResponse()
    {
    }
}
