/*
 * Binds UILuaGuideMaskHandler for Lua: UpdateMaskArea and SetDirty drive the cutout mask, while
 * OnClick, showCutoutRect, showBlockMask and cutoutInteractable are read-write properties. reg
 * registers them on the type table and chains the metatable to Framework.UILuaControlHandle. Each
 * callback checks self in slot 1, reads any arguments from slot 2 on, and answers with a leading
 * true. Exceptions are caught and returned through error(l, e).
 */
using System;
using LuaInterface;
using SLua;
using UnityEngine;

public class Lua_UILuaGuideMaskHandler : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler obj = new UILuaGuideMaskHandler();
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
    public static int UpdateMaskArea(IntPtr l)
    {
        try
        {
            // Lua passes self, then the target position, then the size, and both of the last two
            // must convert to Vector2.
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            Vector2 tarPos;
            checkType(l, 2, out tarPos);
            Vector2 size;
            checkType(l, 3, out size);
            // Moves and resizes the hole of the FlexibleCutoutMask on this object.
            self.UpdateMaskArea(tarPos, size);
            // Only the success flag is returned, so Lua gets no report of the new area.
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetDirty(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            // Passed on to the FlexibleCutoutMask, which rebuilds the overlay.
            self.SetDirty();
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
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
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
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            LuaFunction value;
            checkType(l, 2, out value);
            // Replaces any earlier click callback; this binding only stores the function and does
            // not invoke it.
            self.OnClick = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_showCutoutRect(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.showCutoutRect);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_showCutoutRect(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            // The value is assigned straight to the C# member, so anything that member does on
            // change runs inside this try, and its exceptions also reach Lua through error.
            self.showCutoutRect = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_showBlockMask(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.showBlockMask);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_showBlockMask(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            bool value;
            // Sets the mask colour's alpha (maskAlpha, or 0 to hide it); a hidden mask still
            // blocks input.
            checkType(l, 2, out value);
            self.showBlockMask = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_cutoutInteractable(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.cutoutInteractable);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_cutoutInteractable(IntPtr l)
    {
        try
        {
            UILuaGuideMaskHandler self = (UILuaGuideMaskHandler)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            // Read as a bool from slot 2 and written without further checks.
            self.cutoutInteractable = value;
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
        getTypeTable(l, "UILuaGuideMaskHandler");
        addMember(l, UpdateMaskArea);
        addMember(l, SetDirty);
        // The true flag makes these instance properties, reached as handle.OnClick.
        addMember(l, "OnClick", get_OnClick, set_OnClick, true);
        addMember(l, "showCutoutRect", get_showCutoutRect, set_showCutoutRect, true);
        addMember(l, "showBlockMask", get_showBlockMask, set_showBlockMask, true);
        addMember(l, "cutoutInteractable", get_cutoutInteractable, set_cutoutInteractable, true);
        // The parent type lets lookups that fail here fall back to members registered for
        // Framework.UILuaControlHandle.
        createTypeMetatable(l, constructor, typeof(UILuaGuideMaskHandler), typeof(Framework.UILuaControlHandle));
    }
}
