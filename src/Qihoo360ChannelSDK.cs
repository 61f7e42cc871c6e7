/*
 * Handles the Qihoo360 channel by running base logic and then the native call for login and
 * logout, and by forwarding user data directly; Purchase has an empty body, so it calls neither
 * base nor native.
 */
using UnityEngine;
using System;
using Framework;

public class Qihoo360ChannelSDK : ChannelSDK 
{
	public Qihoo360ChannelSDK ()
	{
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

	override public void CHLSDK_Purchase (string productID)
	{
	}

	override public void CHLSDK_UploadUserData (string userData)
	{
        ChannelLocal2Native.Shared.L2N_UploadUserData(userData);
	}
}
