// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: JNI proxies, here routed to the native-side stand-in (never throws off-device).
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        /// <summary>The only Java object src calls into is UnityPlayer.currentActivity.</summary>
        public void Call(string methodName, params object[] args)
        {
            AndroidNative.Activity.Call(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object r = AndroidNative.Activity.Call(methodName, args);
            return r == null ? default(T) : (T)r;
        }

        public void Dispose()
        {
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string m_className;

        public AndroidJavaClass(string className)
        {
            m_className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject();
            Debug.LogWarning("No static field " + m_className + "." + fieldName);
            return default(T);
        }
    }
}
