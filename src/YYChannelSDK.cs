/*
 * Forwards login, logout and user-data upload to ChannelLocal2Native.Shared, calling the
 * ChannelSDK base versions first for login and logout only, and hands a game object name to
 * CHLSDK_InitUnityGameObject at init.
 */
using UnityEngine;
using System;
using Framework;

public class YYChannelSDK : ChannelSDK
{
    public YYChannelSDK()
    {
    }

    /// <summary>
    /// Names the object that receives the SDK's native callbacks.
    /// </summary>
    public void YYSDK_Init(string gameObject)
    {
        CHLSDK_InitUnityGameObject(gameObject);
    }

    override public void CHLSDK_Login(bool kAutoLogin, Action<string> kLoginCallback)
    {
        base.CHLSDK_Login(kAutoLogin, kLoginCallback);

        ChannelLocal2Native.Shared.L2N_Login(kAutoLogin);
    }

    override public void CHLSDK_Logout()
    {
        base.CHLSDK_Logout();

        ChannelLocal2Native.Shared.L2N_Logout();
    }

    override public void CHLSDK_UploadUserData(string userData)
    {
        ChannelLocal2Native.Shared.L2N_UploadUserData(userData);
    }
}
