/*
 * Registers UILuaAnimatorPlayerHandle with Lua: the two play methods restart an animation from its
 * beginning, and animPlayTime reads clip length and writes playback speed. reg adds the members to
 * the type table before createTypeMetatable links it to Framework.UILuaControlHandle. Each
 * callback reports success with a leading true or hands exceptions to error(l, e).
 */
using System;
using LuaInterface;
using SLua;

public class Lua_UILuaAnimatorPlayerHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UILuaAnimatorPlayerHandle obj = new UILuaAnimatorPlayerHandle();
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
    public static int PlayAnimation(IntPtr l)
    {
        try
        {
            UILuaAnimatorPlayerHandle self = (UILuaAnimatorPlayerHandle)checkSelf(l);
            // If Target has no Animator, GetComponent returns null; the resulting exception is
            // caught and returned through error.
            self.PlayAnimation();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int PlayAnimationByName(IntPtr l)
    {
        try
        {
            UILuaAnimatorPlayerHandle self = (UILuaAnimatorPlayerHandle)checkSelf(l);
            string animationName;
            // Slot 2 is the state name, which goes on to Animator.Play with layer -1 and
            // normalized time 0.
            checkType(l, 2, out animationName);
            self.PlayAnimationByName(animationName);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_animPlayTime(IntPtr l)
    {
        try
        {
            UILuaAnimatorPlayerHandle self = (UILuaAnimatorPlayerHandle)checkSelf(l);
            pushValue(l, true);
            // Gives the length in seconds of the first clip playing on layer 0, or 0 when there is
            // none.
            pushValue(l, self.animPlayTime);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_animPlayTime(IntPtr l)
    {
        try
        {
            UILuaAnimatorPlayerHandle self = (UILuaAnimatorPlayerHandle)checkSelf(l);
            float value;
            // The desired play time in seconds; the C# setter turns it into a speed of clip length
            // divided by this number.
            checkType(l, 2, out value);
            self.animPlayTime = value;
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
        getTypeTable(l, "UILuaAnimatorPlayerHandle");
        addMember(l, PlayAnimation);
        addMember(l, PlayAnimationByName);
        addMember(l, "animPlayTime", get_animPlayTime, set_animPlayTime, true);
        createTypeMetatable(l, constructor, typeof(UILuaAnimatorPlayerHandle), typeof(Framework.UILuaControlHandle));
    }
}
