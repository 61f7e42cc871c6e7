/*
 * Binds UILuaButtonHandle for Lua with SLua. It wraps five methods, taking no argument, one bool
 * or one PointerEventData, and nine properties built from getter and setter wrappers. Getters push
 * true and the value and return 2; setters read the new value from slot 2, assign it and return 1.
 * Every wrapper converts exceptions into Lua errors. reg ties each Lua property name to its pair
 * and names UILuaControlHandle as the parent type.
 */
using System;
using LuaInterface;
using SLua;
using UnityEngine.EventSystems;

public class Lua_Framework_UILuaButtonHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            // Pushes the flag and the new handle, two values in all.
            Framework.UILuaButtonHandle handle = new Framework.UILuaButtonHandle();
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
    public static int SetImageButtonClicked(IntPtr l)
    {
        try
        {
            // The cast throws InvalidCastException when slot 1 holds some other object, and the
            // catch below turns that into a Lua error like any other failure in these wrappers.
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            self.SetImageButtonClicked();
            pushValue(l, true);
            // Methods with no result return only the success flag, so Lua receives one value.
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetButtonEnabled(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            bool enabled;
            // SetButtonEnabled takes a single bool, read from the slot just after self.
            checkType(l, 2, out enabled);
            self.SetButtonEnabled(enabled);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int OnPointerDown(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            PointerEventData eventData;
            // Lua passes the event object as the only argument after self, and it is forwarded
            // unchanged to the handle's method of the same name; the up and double-click wrappers
            // below do the same.
            checkType<PointerEventData>(l, 2, out eventData);
            self.OnPointerDown(eventData);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int OnPointerUp(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            PointerEventData eventData;
            checkType<PointerEventData>(l, 2, out eventData);
            self.OnPointerUp(eventData);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int OnPointerDoubleClick(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            PointerEventData eventData;
            checkType<PointerEventData>(l, 2, out eventData);
            self.OnPointerDoubleClick(eventData);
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            // As in every getter here, the flag comes first and the value second, hence the return
            // of 2.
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            float interval;
            // The interval arrives as a Lua number read into a float.
            checkType(l, 2, out interval);
            self.ClickTimeInterval = interval;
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            // The Lua property keeps the name m_SoundID exactly as the field has it, so scripts
            // must use that spelling.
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            int soundId;
            // The sound ID is read as an int before it is stored on the handle.
            checkType(l, 2, out soundId);
            self.m_SoundID = soundId;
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            // Returns whatever LuaFunction OnClick holds, so Lua can read back a handler it set
            // earlier.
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
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            SLua.LuaFunction function;
            // The handler is read from slot 2 as an SLua.LuaFunction and stored on the C# side
            // through the property.
            checkType(l, 2, out function);
            // The Button's listener, added at Start, calls whichever function OnClick holds at the
            // click.
            self.OnClick = function;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_OnDoubleClick(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.OnDoubleClick);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_OnDoubleClick(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            SLua.LuaFunction function;
            checkType(l, 2, out function);
            // A non-nil function makes the setter add a UIPointerDoubleClickHandler to the
            // GameObject when it has none.
            self.OnDoubleClick = function;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_CD(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            int cd;
            // The cooldown value is read as an int from slot 2.
            checkType(l, 2, out cd);
            // CD goes straight through to UIButtonCoolDown; the button itself keeps no copy.
            self.CD = cd;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_Interactable(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.Interactable);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_Interactable(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            bool interactable;
            checkType(l, 2, out interactable);
            // Passes straight through to the Button's interactable.
            self.Interactable = interactable;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_RayCastRarget(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            // The property is registered under the name RayCastRarget, so Lua scripts must spell
            // it that way.
            pushValue(l, self.RayCastRarget);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_RayCastRarget(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            bool raycastTarget;
            checkType(l, 2, out raycastTarget);
            self.RayCastRarget = raycastTarget;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_OnPointerUpHandler(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            // OnPointerUpHandler and OnPointerDownHandler hold LuaFunction values like OnClick and
            // are read and written the same way.
            pushValue(l, self.OnPointerUpHandler);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_OnPointerUpHandler(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            SLua.LuaFunction function;
            checkType(l, 2, out function);
            self.OnPointerUpHandler = function;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_OnPointerDownHandler(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.OnPointerDownHandler);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_OnPointerDownHandler(IntPtr l)
    {
        try
        {
            Framework.UILuaButtonHandle self = (Framework.UILuaButtonHandle)checkSelf(l);
            SLua.LuaFunction function;
            checkType(l, 2, out function);
            self.OnPointerDownHandler = function;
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
        // Every member is added between getTypeTable and createTypeMetatable, the order each reg
        // in these bindings keeps.
        getTypeTable(l, "Framework.UILuaButtonHandle");
        addMember(l, SetImageButtonClicked);
        addMember(l, SetButtonEnabled);
        addMember(l, OnPointerDown);
        addMember(l, OnPointerUp);
        addMember(l, OnPointerDoubleClick);
        // Each property pairs a Lua-facing name with its getter and setter; the name is given as a
        // string and need not match the wrapper's own name.
        addMember(l, "ClickTimeInterval", get_ClickTimeInterval, set_ClickTimeInterval, true);
        addMember(l, "m_SoundID", get_m_SoundID, set_m_SoundID, true);
        addMember(l, "OnClick", get_OnClick, set_OnClick, true);
        addMember(l, "OnDoubleClick", get_OnDoubleClick, set_OnDoubleClick, true);
        // A null getter registers CD with only a setter, so Lua can assign it but this binding
        // gives it nothing to read.
        addMember(l, "CD", null, set_CD, true);
        addMember(l, "Interactable", get_Interactable, set_Interactable, true);
        addMember(l, "RayCastRarget", get_RayCastRarget, set_RayCastRarget, true);
        addMember(l, "OnPointerUpHandler", get_OnPointerUpHandler, set_OnPointerUpHandler, true);
        addMember(l, "OnPointerDownHandler", get_OnPointerDownHandler, set_OnPointerDownHandler, true);
        // The constructor wrapper above is what Lua gets for creating a handle, and
        // UILuaControlHandle is passed as the parent type.
        createTypeMetatable(l, constructor, typeof(Framework.UILuaButtonHandle), typeof(Framework.UILuaControlHandle));
    }
}
