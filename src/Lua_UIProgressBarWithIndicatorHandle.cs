/*
 * Lets Lua read and set the progress of a UIProgressBarWithIndicatorHandle through its Amount
 * property, which maps onto the handle's slider value. reg adds Amount as an instance property and
 * chains the metatable to Framework.UILuaControlHandle.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_UIProgressBarWithIndicatorHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UIProgressBarWithIndicatorHandle obj = new UIProgressBarWithIndicatorHandle();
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
    public static int get_Amount(IntPtr l)
    {
        try
        {
            UIProgressBarWithIndicatorHandle self = (UIProgressBarWithIndicatorHandle)checkSelf(l);
            pushValue(l, true);
            // This is the slider's current value, so a value set earlier may come back clamped to
            // the slider's range.
            pushValue(l, self.Amount);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_Amount(IntPtr l)
    {
        try
        {
            UIProgressBarWithIndicatorHandle self = (UIProgressBarWithIndicatorHandle)checkSelf(l);
            float value;
            // Read from slot 2 as a float. With a 0 to 1 slider, for example, passing 1.5 stores 1
            // once the Slider clamps it.
            checkType(l, 2, out value);
            self.Amount = value;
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
        getTypeTable(l, "UIProgressBarWithIndicatorHandle");
        addMember(l, "Amount", get_Amount, set_Amount, true);
        createTypeMetatable(l, constructor, typeof(UIProgressBarWithIndicatorHandle), typeof(Framework.UILuaControlHandle));
    }
}
