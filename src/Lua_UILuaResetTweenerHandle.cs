/*
 * Exposes UILuaResetTweenerHandle to Lua with a constructor and ResetTweener, which calls
 * ResetToBeginning on the UITweener components of the handle's Target and its children. reg adds
 * the method and chains the metatable to Framework.UILuaControlHandle.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_UILuaResetTweenerHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UILuaResetTweenerHandle obj = new UILuaResetTweenerHandle();
            pushValue(l, true);
            pushValue(l, obj);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetTweener(IntPtr l)
    {
        try
        {
            UILuaResetTweenerHandle self = (UILuaResetTweenerHandle)checkSelf(l);
            // The tweeners are only rewound to their start; nothing here plays them.
            self.ResetTweener();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "UILuaResetTweenerHandle");
        addMember(l, ResetTweener);
        createTypeMetatable(l, constructor, typeof(UILuaResetTweenerHandle), typeof(Framework.UILuaControlHandle));
    }
}
