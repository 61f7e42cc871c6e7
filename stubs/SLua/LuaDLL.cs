// Stand-in for SLua's LuaInterface namespace (LuaDLL and its types), mapped onto KeraLua (Lua 5.4).
using System;
using System.Runtime.InteropServices;
using KLua = KeraLua.Lua;

namespace LuaInterface
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t) { }
    }

    public static class LuaIndexes
    {
        /// <summary>
        /// Lua 5.4's registry pseudo-index, not the -10000 of Lua 5.1, so only this constant
        /// reaches the registry.
        /// </summary>
        public const int LUA_REGISTRYINDEX = (int)KeraLua.LuaRegistry.Index;
    }

    public static class LuaDLL
    {
        static KLua K(IntPtr l) => KLua.FromIntPtr(l);

        public static void lua_pushboolean(IntPtr l, bool b) => K(l).PushBoolean(b);
        public static void lua_pushlstring(IntPtr l, byte[] s, int len) =>
            K(l).PushBuffer(s == null || len <= 0 ? Array.Empty<byte>() : s.AsSpan(0, len).ToArray());
        public static void lua_pushstring(IntPtr l, string s) => K(l).PushString(s);
        public static void lua_pushnumber(IntPtr l, double d) => K(l).PushNumber(d);
        public static int lua_gettop(IntPtr l) => K(l).GetTop();
        public static void lua_pop(IntPtr l, int n) => K(l).Pop(n);
        public static void lua_remove(IntPtr l, int i) => K(l).Remove(i);
        public static void lua_pushvalue(IntPtr l, int i) => K(l).PushCopy(i);
        public static void lua_getglobal(IntPtr l, string n) => K(l).GetGlobal(n);
        public static void lua_getfield(IntPtr l, int i, string k) => K(l).GetField(i, k);
        public static void lua_call(IntPtr l, int nargs, int nres) => K(l).Call(nargs, nres);
        public static string lua_tostring(IntPtr l, int i) => K(l).ToString(i, false);
        public static string luaL_typename(IntPtr l, int i) => K(l).TypeName(i);
        public static int lua_pushthread(IntPtr l) => K(l).PushThread() ? 1 : 0;
        public static void lua_xmove(IntPtr from, IntPtr to, int n) => K(from).XMove(K(to), n);
        public static int luaL_ref(IntPtr l, int t) => K(l).Ref((KeraLua.LuaRegistry)t);
        public static void luaL_unref(IntPtr l, int t, int r) => K(l).Unref((KeraLua.LuaRegistry)t, r);
        public static int lua_status(IntPtr l) => (int)K(l).Status;

        // Lua 5.1 form: Lua 5.4 leaves the results on the thread's stack, which 5.1 callers never pop.
        public static int lua_resume(IntPtr l, int nargs)
        {
            var k = K(l);
            var s = k.Resume(null, nargs, out int nres);
            // On an error status nothing is popped, so the error object stays on top of the
            // thread, where C lua_resume leaves it.
            if (s <= KeraLua.LuaStatus.Yield)
            {
                k.Pop(nres);
            }
            return (int)s;
        }

        // No longjmp across managed frames: the values go back with the yield sentinel in front and
        // the Lua wrapper of every C# function does the coroutine.yield (see LuaState).
        public static int lua_yield(IntPtr l, int n)
        {
            var k = K(l);
            k.RawGetInteger(KeraLua.LuaRegistry.Index, SLua.LuaState.get(l).yieldRef);
            k.Insert(-(n + 1));
            return n + 1;
        }
    }
}
