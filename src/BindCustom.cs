/*
 * Hands the Lua state the reg functions of its generated bindings, one per bound type, each called
 * with the native Lua state pointer.
 */
using System;

namespace SLua
{
    /// <summary>
    /// The generated bindings the Lua state registers, parents before children.
    /// </summary>
    public class BindCustom
    {
        /// <summary>
        /// Builds a new array on each call, so a caller may keep or change it without affecting
        /// later calls.
        /// </summary>
        public static Action<IntPtr>[] GetBindList()
        {
            // The array order is the order of registration, so a new entry has to be placed with
            // that in mind. There are 24 entries, including one generic singleton instance and one
            // Unity enum.
            Action<IntPtr>[] list =
            {
                Lua_Battle.reg,
                Lua_HTTPTool.reg,
                Lua_IosDeviceTypeWrapper.reg,
                Lua_Framework_UIFixedListHandle.reg,
                Lua_Framework_UILuaBattleStarPopHandle.reg,
                Lua_Framework_UILuaButtonHandle.reg,
                Lua_Framework_UILuaContentSizeStrecher.reg,
                Lua_TweenTransforms.reg,
                Lua_UILoginAnimationBehaviour.reg,
                Lua_UILuaAnimatorPlayerHandle.reg,
                Lua_UILuaContentSizeAnchorHandle.reg,
                Lua_UILuaGuideMaskHandler.reg,
                Lua_UILuaResetTweenerHandle.reg,
                Lua_UIProgressBarWithIndicatorHandle.reg,
                Lua_IosMutex.reg,
                Lua_NativeEmoji.reg,
                Lua_NativeIOSDeviceID.reg,
                Lua_NetManager.reg,
                Lua_PushNotificationReceiver.reg,
                Lua_RegularExpression.reg,
                Lua_ResourceHelper.reg,
                Lua_ShareSdkWraper.reg,
                Lua_SingletonMonoBehaviour_1_EffectMgr.reg,
                Lua_UnityEngine_LogType.reg,
            };
            // Returned as is; nothing here runs the functions, so the caller calls each one with
            // its state.
            return list;
        }
    }
}
