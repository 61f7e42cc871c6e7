/*
 * Singleton bridge from C# to the current Android activity, which it looks up once and caches in a
 * static field. Most L2N calls send a Java method name, plus zero, one or several arguments,
 * through InvokeNativeFunc and InvokeNativeFuncImp, which log the call and then invoke it on the
 * activity. Calls that need a return value (SupportLogout, GetChannelID, GetAppID,
 * AddLocalNotification) use the typed Call<T> directly. Several L2N methods have empty bodies and
 * make no native call.
 */
using System;
using UnityEngine;
public class ChannelLocal2Native
{
    private ChannelLocal2Native() { }
    /// <summary>
    /// Cached activity handle. It is created on the first read of AndroidjavaObject, and the code
    /// shown here never disposes it.
    /// </summary>
    private static AndroidJavaObject m_kAndroidObject = null;
    private static ChannelLocal2Native instance = new ChannelLocal2Native();

    public static ChannelLocal2Native Shared
    {
        get
        {
            if (instance == null)
                instance = new ChannelLocal2Native();
            return instance;
        }
    }

    protected static AndroidJavaObject AndroidjavaObject
    {
        get
        {
            // The first read fetches UnityPlayer.currentActivity. The class handle is disposed at
            // once, while the activity handle is kept for later calls.
            if (m_kAndroidObject == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    m_kAndroidObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return m_kAndroidObject;
            }
            else
            {
                return m_kAndroidObject;
            }
        }
    }

    #region Android

    public void InvokeNativeFunc(string methodName, System.Object args = null)
    {
        // A null args sends the Java call with no parameters. Anything else becomes a one-element
        // array, so a single value travels as exactly one Java argument.
        object[] param = null;
        if (args != null)
        {
            param = new object[1];
            param[0] = args;
        }
        InvokeNativeFuncImp(methodName, param);
    }

    public void InvokeNativeFuncImp(string methodName, object[] param)
    {
        Debug.Log("Android method call: " + methodName + "--" + ConvertArrayToString(param));
        Debug.Log("Android method call imp: " + methodName + "--" + ConvertArrayToString(param));
        // A null array selects the no-argument overload, so Java receives zero parameters.
        if (param == null)
        {
            AndroidjavaObject.Call(methodName);
        }
        else
        {
            AndroidjavaObject.Call(methodName, param);
        }
    }

    /// <summary>
    /// Builds a log string by prefixing each element with a bar, e.g. {"a","b"} gives "|a|b". A
    /// null array gives an empty string.
    /// </summary>
    String ConvertArrayToString(object[] param)
    {
        if (param == null)
        {
            return string.Empty;
        }
        string paramStr = string.Empty;
        foreach (var item in param)
        {
            paramStr += "|" + item;
        }
        return paramStr;
    }

    public void L2N_InitUnityGameObject(string gameObject)
    {
        InvokeNativeFunc("InitUnityGameObject", gameObject);
    }

    public void L2N_Login(bool autoLogin)
    {
        // bool.ToString gives "True" or "False" with a capital letter, and that exact string is
        // what Java receives.
        InvokeNativeFunc("Login", autoLogin.ToString());
    }

    public void L2N_Logout()
    {
        InvokeNativeFunc("Logout");
    }

    public void L2N_UploadUserData(string data)
    {
        InvokeNativeFunc("UploadRoleData", data);
    }

    public void L2N_UploadCustomData(string dataType, string data)
    {
        // There are two arguments, so this goes straight to the Imp method, since InvokeNativeFunc
        // wraps at most one value.
        object[] param = new object[2];
        param[0] = dataType;
        param[1] = data;
        InvokeNativeFuncImp("UploadCustomData", param);
    }

    public void L2N_ShowAccountCenter()
    {
        InvokeNativeFunc("ShowAccountCenter");
    }

    public void L2N_Purchase(string purchaseJsonData)
    {
        InvokeNativeFunc("Purchase", purchaseJsonData);
    }

    public bool L2N_SupportLogout()
    {
        Debug.Log("Android method call imp: SupportLogout");
        // Returns true only when the native string equals "true" exactly, using an ordinal,
        // case-sensitive comparison, so "True" yields false.
        return AndroidjavaObject.Call<string>("SupportLogout").Equals("true");
    }

    public void L2N_Share(string title,string content,string imgUrl,string notifyIcon,string sourceUrl,string wxURL)
    {
		// The six strings are passed by position, so their order must match the native Share
		// method's parameters.
		object[] param = new object[6];

		param[0] = title;
		param[1] = content;
		param[2] = imgUrl;
		param[3] = notifyIcon;
		param[4] = sourceUrl;
		param[5] = wxURL;

		InvokeNativeFuncImp ("Share", param);
    }

    public string L2N_GetChannelID()
    {
        Debug.Log("Android method call imp: L2N_GetChannelID");
        // Uses the typed call so the native return value reaches the caller; InvokeNativeFuncImp
        // cannot return one.
        return AndroidjavaObject.Call<string>("GetChannelID");
    }

    public string L2N_GetAppID()
    {
        Debug.Log("Android method call imp: L2N_GetAppID");
        return AndroidjavaObject.Call<string>("GetAppID");
    }

    public void L2N_HeyiSDKInit(string gameObject)
    {
    }

    public void L2N_HeyiSDKEnablePendingButton(bool enable)
    {
    }

	public void L2N_WeiboEnableDebugMode(bool enable)
    {
    }
	
	public void L2N_WeiboRegisterApp(string appkey)
	{
	}

	public void L2N_WXApiRegisterApp(string appkey)
	{
	}

	public void L2N_ConfigGameWithAppID(string appID ,string appKey,string appSecret,
		                                string channel,bool sandbox, string uuid,
		                                string username,string pwd)
	{

	}

	public void L2N_ConfigLogoutWithCompleteBlock()
	{
	}

	public void L2N_HeiyiSDK_LoginWithCompleteBlock()
	{
	}

	public string L2N_HeiyiSDK_Version()
	{
		// Returns a fixed string without calling native code.
		return "1.0";
	}

	public void L2N_HeyiSDK_InitAccountTransplantation(string jsonData)
	{
		InvokeNativeFunc("InitAccountTransplantation",jsonData);
	}

    //添加延迟通知
    public long AddLocalNotification(string title, string content, long seconds)
    {
        // Title, content and seconds go to the native method in that order, and its long result is
        // returned unchanged.
        object[] param = new object[3];
        param[0] = title;
        param[1] = content;
        param[2] = seconds;
        Debug.Log("Android method call imp: AddLocalNotification:title=" + title + "content=" + content + "seconds=" + seconds);
        return AndroidjavaObject.Call<long>("AddLocalNotification", param);
    }

    public void RemoveLocalNotification(long id)
    {
        // InvokeNativeFunc boxes the long into a one-element array. Note that the native method is
        // named CancelLocalNotification.
        InvokeNativeFunc("CancelLocalNotification", id);
    }

    public void RemoveAllLocalNotification()
    {
        InvokeNativeFunc("CancelAllLocalNotification");
    }

    #endregion
}
