/*
 * Lets Lua drive a UILoginAnimationBehaviour: reg registers SetButtonAnimation and four read-write
 * properties, then chains the metatable to Framework.UILuaControlHandle. Every instance callback
 * takes the object from stack slot 1 with checkSelf and, for setters, the new value from slot 2.
 * Getters return two values (true and the field), while methods and setters return one (true).
 * Exceptions do not leave a callback, since each one catches them and returns through error(l, e).
 */
using System;
using LuaInterface;
using SLua;

public class Lua_UILoginAnimationBehaviour : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour obj = new UILoginAnimationBehaviour();
            pushValue(l, true);
            // Returning 2 gives Lua both the success flag and the new object.
            pushValue(l, obj);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetButtonAnimation(IntPtr l)
    {
        try
        {
            // The cast throws InvalidCastException if slot 1 holds another type, and the catch
            // below turns that into a Lua error.
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            // Adds the slide-tween toggle to the button's clicks; each call adds it once more.
            self.SetButtonAnimation();
            // The C# call returns nothing, so only the flag is pushed and 1 is returned.
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_animationForward(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.animationForward);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_animationForward(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            bool value;
            // Slot 2 is read as a bool and written straight to the field.
            checkType(l, 2, out value);
            self.animationForward = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_ClickTimeInterval(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.ClickTimeInterval);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_ClickTimeInterval(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            float value;
            // No range check is made here, so zero or negative intervals pass straight to the
            // field.
            checkType(l, 2, out value);
            self.ClickTimeInterval = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_m_SoundID(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.m_SoundID);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_m_SoundID(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            int value;
            // The sound id is read as an int from slot 2 and stored as given.
            checkType(l, 2, out value);
            self.m_SoundID = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_OnClick(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            pushValue(l, true);
            // Hands back the LuaFunction stored by set_OnClick.
            pushValue(l, self.OnClick);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_OnClick(IntPtr l)
    {
        try
        {
            UILoginAnimationBehaviour self = (UILoginAnimationBehaviour)checkSelf(l);
            LuaFunction value;
            // Assigning replaces any earlier function; this setter only stores it and calls
            // nothing.
            checkType(l, 2, out value);
            self.OnClick = value;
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
        getTypeTable(l, "UILoginAnimationBehaviour");
        addMember(l, SetButtonAnimation);
        // The final true registers each property on instances, so Lua reads it as
        // obj.animationForward.
        addMember(l, "animationForward", get_animationForward, set_animationForward, true);
        addMember(l, "ClickTimeInterval", get_ClickTimeInterval, set_ClickTimeInterval, true);
        addMember(l, "m_SoundID", get_m_SoundID, set_m_SoundID, true);
        addMember(l, "OnClick", get_OnClick, set_OnClick, true);
        // Chaining to Framework.UILuaControlHandle lets Lua find members registered for the base
        // handle through this type as well.
        createTypeMetatable(l, constructor, typeof(UILoginAnimationBehaviour), typeof(Framework.UILuaControlHandle));
    }
}
