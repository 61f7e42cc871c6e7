/*
 * Exposes UILuaContentSizeAnchorHandle to Lua with a constructor and one instance method,
 * ResetContentSize. reg adds the method and links the metatable to Framework.UILuaControlHandle,
 * so base handle members can be reached as well.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_UILuaContentSizeAnchorHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UILuaContentSizeAnchorHandle obj = new UILuaContentSizeAnchorHandle();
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
    public static int ResetContentSize(IntPtr l)
    {
        try
        {
            UILuaContentSizeAnchorHandle self = (UILuaContentSizeAnchorHandle)checkSelf(l);
            // Resizes the panel through the ContentSizeAnchor on the same object.
            self.ResetContentSize();
            // The C# method returns nothing, so only the success flag goes back and 1 is returned.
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
        getTypeTable(l, "UILuaContentSizeAnchorHandle");
        addMember(l, ResetContentSize);
        createTypeMetatable(l, constructor, typeof(UILuaContentSizeAnchorHandle), typeof(Framework.UILuaControlHandle));
    }
}
