using System;

namespace SLua
{
    /// <summary>
    /// The generated bindings the Lua state registers, parents before children.
    /// </summary>
    public class BindCustom
    {
        public static Action<IntPtr>[] GetBindList()
        {
            Action<IntPtr>[] list =
            {
                Lua_IosDeviceTypeWrapper.reg,
                Lua_IosMutex.reg,
                Lua_NativeEmoji.reg,
                Lua_NativeIOSDeviceID.reg,
                Lua_RegularExpression.reg,
                Lua_ResourceHelper.reg,
                Lua_ShareSdkWraper.reg,
                Lua_UnityEngine_LogType.reg,
            };
            return list;
        }
    }
}
