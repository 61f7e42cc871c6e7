/*
 * Exposes UIFixedListHandle to Lua through SLua. reg builds the type table, adds four methods and
 * sets up the metatable with UILuaControlHandle as parent type. Each wrapper reads self from stack
 * slot 1 and its arguments from slot 2 on, calls the handle, then pushes true followed by any
 * result. The return value is the number of values pushed, and exceptions become Lua errors
 * through error(l, e).
 */
using System;
using LuaInterface;
using SLua;

public class Lua_Framework_UIFixedListHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            // A component exists only on a GameObject, so the handle is added to a new one and
            // pushed to Lua as a UnityEngine.Object.
            Framework.UIFixedListHandle handle = new UnityEngine.GameObject("UIFixedListHandle").AddComponent<Framework.UIFixedListHandle>();
            // The leading true is the success flag, so the constructor returns two values: flag
            // and handle.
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
    public static int Clear(IntPtr l)
    {
        try
        {
            // The cast throws InvalidCastException when slot 1 holds another kind of object, and
            // the catch below reports that to Lua like any other failure.
            Framework.UIFixedListHandle self = (Framework.UIFixedListHandle)checkSelf(l);
            self.Clear();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Create(IntPtr l)
    {
        try
        {
            Framework.UIFixedListHandle self = (Framework.UIFixedListHandle)checkSelf(l);
            string path;
            // Arguments follow self in call order: path at slot 2, count at slot 3, and the
            // visibility callback at slot 4, which checkDelegate turns into an Action<int,
            // Transform>.
            checkType(l, 2, out path);
            int count;
            checkType(l, 3, out count);
            Action<int, UnityEngine.Transform> onItemVisiable;
            LuaDelegation.checkDelegate(l, 4, out onItemVisiable);
            self.Create(path, count, onItemVisiable);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Refresh(IntPtr l)
    {
        try
        {
            Framework.UIFixedListHandle self = (Framework.UIFixedListHandle)checkSelf(l);
            self.Refresh();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ResetPosition(IntPtr l)
    {
        try
        {
            Framework.UIFixedListHandle self = (Framework.UIFixedListHandle)checkSelf(l);
            self.ResetPosition();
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
        getTypeTable(l, "Framework.UIFixedListHandle");
        addMember(l, Clear);
        addMember(l, Create);
        addMember(l, Refresh);
        addMember(l, ResetPosition);
        // The constructor given here is the wrapper above, and UILuaControlHandle is named as
        // parent type alongside the handle's own type.
        createTypeMetatable(l, constructor, typeof(Framework.UIFixedListHandle), typeof(Framework.UILuaControlHandle));
    }
}
