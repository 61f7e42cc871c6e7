/*
 * Registers UILuaContentSizeStrecher with Lua through SLua, exposing a constructor and the single
 * method ResetContentSize. Like the other bindings, it pushes true on success, converts exceptions
 * with error(l, e) and names UILuaControlHandle as the parent type.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_Framework_UILuaContentSizeStrecher : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            Framework.UILuaContentSizeStrecher handle = new Framework.UILuaContentSizeStrecher();
            pushValue(l, true);
            pushValue(l, handle);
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
            // The cast fails with an exception when slot 1 is not this handle type, and the catch
            // reports it to Lua.
            Framework.UILuaContentSizeStrecher self = (Framework.UILuaContentSizeStrecher)checkSelf(l);
            // Resizes the panel through the ContentSizeStrecher on the same object.
            self.ResetContentSize();
            // Only the flag is pushed, so Lua gets one value back.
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
        getTypeTable(l, "Framework.UILuaContentSizeStrecher");
        addMember(l, ResetContentSize);
        createTypeMetatable(l, constructor, typeof(Framework.UILuaContentSizeStrecher), typeof(Framework.UILuaControlHandle));
    }
}
