/*
 * Lua-visible device-ID hooks that do nothing: init and save ignore their arguments, and create
 * and read always return null.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class NativeIOSDeviceID
{

	public static void NativeIosDeviceInit (string receiveObj, string keyOfUUID, string keyOfKeyChain)
	{
	}

	public static string NativeIosDeviceCreate ()
	{
		return null;
	}

	public static void NativeIosDeviceSave (string uuid)
	{
	}

	public static string NativeIosDeviceRead ()
	{
		return null;
	}

}
