/*
 * Lua bindings for UILuaBattleStarPopHandle in the same SLua pattern as the other handles. Each
 * wrapper takes self from slot 1 and integers from slot 2 on, pushes true on success and turns any
 * exception into a Lua error with error(l, e). reg registers ShowStarGroup, StarFly and StarBoom
 * and names UILuaControlHandle as the parent type.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_Framework_UILuaBattleStarPopHandle : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            Framework.UILuaBattleStarPopHandle handle = new Framework.UILuaBattleStarPopHandle();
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
    public static int ShowStarGroup(IntPtr l)
    {
        try
        {
            Framework.UILuaBattleStarPopHandle self = (Framework.UILuaBattleStarPopHandle)checkSelf(l);
            int star;
            // star comes from slot 2 and starMax from slot 3, matching a Lua call
            // ShowStarGroup(star, starMax) after self.
            checkType(l, 2, out star);
            int starMax;
            checkType(l, 3, out starMax);
            self.ShowStarGroup(star, starMax);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int StarFly(IntPtr l)
    {
        try
        {
            Framework.UILuaBattleStarPopHandle self = (Framework.UILuaBattleStarPopHandle)checkSelf(l);
            int star;
            // StarFly and StarBoom read the same pair of ints, star then index.
            checkType(l, 2, out star);
            int index;
            checkType(l, 3, out index);
            self.StarFly(star, index);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int StarBoom(IntPtr l)
    {
        try
        {
            Framework.UILuaBattleStarPopHandle self = (Framework.UILuaBattleStarPopHandle)checkSelf(l);
            int star;
            checkType(l, 2, out star);
            int index;
            checkType(l, 3, out index);
            // StarBoom is the only method here with a result. Its Vector3 is pushed after the
            // flag, so this wrapper returns two values while the others return one.
            UnityEngine.Vector3 position = self.StarBoom(star, index);
            pushValue(l, true);
            pushValue(l, position);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "Framework.UILuaBattleStarPopHandle");
        addMember(l, ShowStarGroup);
        addMember(l, StarFly);
        addMember(l, StarBoom);
        createTypeMetatable(l, constructor, typeof(Framework.UILuaBattleStarPopHandle), typeof(Framework.UILuaControlHandle));
    }
}
