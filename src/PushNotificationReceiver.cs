/*
 * Stores one static Lua callback and forwards a device token string to it; nothing is called until
 * a function is set.
 */
using UnityEngine;
using SLua;

[CustomLuaClassAttribute]
public class PushNotificationReceiver : MonoBehaviour
{
    [DoNotToLua]
    static LuaFunction m_kFunc = null;

    public static void SetOnGetDeviceToken(LuaFunction func)
    {
        m_kFunc = func;
    }

    [DoNotToLua]
    public void OnGetDeviceTokenSuccess(string deviceToken)
    {
        if (m_kFunc != null)
        {
            m_kFunc.call(deviceToken);
        }
    }
}
