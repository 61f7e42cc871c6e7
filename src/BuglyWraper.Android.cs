/*
 * Static methods exposed to Lua that set up crash reporting. Most forward to the agent's static
 * calls. InitCrashReport instead calls a method on the running Android activity. TestException
 * always throws a KeyNotFoundException.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class BuglyWraper
{
    public static void InitWithAppId(string appID)
    {
        BuglyAgent.InitWithAppId(appID);
    }

	public static void ConfigDebugMode(bool debugMode)
	{
		BuglyAgent.ConfigDebugMode(debugMode);
	}

    public static void EnableExceptionHandler()
    {
        BuglyAgent.EnableExceptionHandler();
    }
	
    public static void TestException()
    {
        throw new System.Collections.Generic.KeyNotFoundException();
    }
	public static void InitCrashReport(string appID,bool debugMode)
	{
		// UnityPlayer.currentActivity is the running Android activity. The using blocks dispose
		// both Java handles once the call returns.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("initCrashReport", appID,debugMode);
			}
		}
	}
}
