/*
 * Binds TweenTransforms to Lua through SLua: reg fills a type table with the static Begin_s and
 * the m_ListNode property, then links the metatable to UITweener. Each callback pushes true as a
 * success flag before any results, and hands a thrown exception to error(l, e).
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using SLua;
using UnityEngine;

public class Lua_TweenTransforms : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            TweenTransforms obj = new TweenTransforms();
            // The return of 2 tells Lua that both the flag and the new object are on the stack.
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
    public static int Begin_s(IntPtr l)
    {
        try
        {
            GameObject go;
            // Begin is static, so there is no checkSelf: slot 1 is the GameObject and slot 2 the
            // duration.
            checkType<GameObject>(l, 1, out go);
            float duration;
            checkType(l, 2, out duration);
            // Begin rewinds the tweener with ResetToBeginning and plays it forward, so Lua gets a
            // tween that is already running.
            TweenTransforms result = TweenTransforms.Begin(go, duration);
            pushValue(l, true);
            pushValue(l, result);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_m_ListNode(IntPtr l)
    {
        try
        {
            TweenTransforms self = (TweenTransforms)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.m_ListNode);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_m_ListNode(IntPtr l)
    {
        try
        {
            TweenTransforms self = (TweenTransforms)checkSelf(l);
            List<Transform> value;
            // The list replaces the one OnUpdate walks, and it needs at least two transforms
            // because each step lerps between node index and index + 1. With three nodes and
            // factor 0.75, place is 1.5, index is 1, and the position lands halfway between nodes
            // 1 and 2.
            checkType<List<Transform>>(l, 2, out value);
            self.m_ListNode = value;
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
        getTypeTable(l, "TweenTransforms");
        // A method added without a name is registered under the callback's own name, and the _s
        // suffix marks it as static.
        addMember(l, Begin_s);
        addMember(l, "m_ListNode", get_m_ListNode, set_m_ListNode, true);
        createTypeMetatable(l, constructor, typeof(TweenTransforms), typeof(UITweener));
    }
}
