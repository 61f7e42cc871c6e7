// Stand-in for SLua's LuaObject (type registration, argument checks, pushing values) over KeraLua (Lua 5.4).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using LuaInterface;
using UnityEngine;
using KLua = KeraLua.Lua;
using KType = KeraLua.LuaType;
using Reg = KeraLua.LuaRegistry;

namespace SLua
{
    public class LuaObject
    {
        static KLua K(IntPtr l) => KLua.FromIntPtr(l);

        [DllImport("lua54", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr lua_tolstring(IntPtr l, int i, out UIntPtr len);

        // Binds by reflection every [CustomLuaClass] type that has no generated Lua_* binding.
        public static void init(IntPtr l)
        {
            string stubs = typeof(LuaObject).Assembly.GetName().Name;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !asm.GetReferencedAssemblies().Any(n => n.Name == stubs))
                {
                    continue;
                }
                Type[] types = typesOf(asm);
                var generated = new HashSet<string>(types.Where(t => typeof(LuaObject).IsAssignableFrom(t)).Select(t => t.Name));
                foreach (var t in types)
                {
                    if (t.IsDefined(typeof(CustomLuaClassAttribute), false)
                        && !generated.Contains("Lua_" + t.FullName.Replace('.', '_').Replace('+', '_')))
                    {
                        bindType(l, t);
                    }
                }
            }
        }

        internal static Type[] typesOf(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        public static void bindType(IntPtr l, Type t)
        {
            LuaReflection.bind(l, t);
        }

        public static void reg(IntPtr l, LuaCSFunction func, string ns)
        {
            newTypeTable(l, ns);
            pushValue(l, func);
            K(l).SetField(-2, func.Method.Name);
            K(l).Pop(1);
        }

        internal static void newTypeTable(IntPtr l, string name)
        {
            var k = K(l);
            k.PushGlobalTable();
            string path = null;
            foreach (string part in name.Split('.'))
            {
                path = path == null ? part : path + "." + part;
                k.PushString(part);
                if (k.RawGet(-2) != KType.Table)
                {
                    k.Pop(1);
                    k.NewTable();
                    k.CreateTable(0, 2);
                    k.RawGetInteger(Reg.Index, LuaState.get(l).findRef);
                    k.SetField(-2, "__index");
                    k.PushString(path);
                    k.SetField(-2, "__namespace");
                    k.SetMetaTable(-2);
                    k.PushString(part);
                    k.PushCopy(-2);
                    k.RawSet(-4);
                }
                k.Remove(-2);
            }
        }

        // Leaves [type table, static table, instance table] on the stack.
        public static void getTypeTable(IntPtr l, string t)
        {
            K(l).CheckStack(8);
            newTypeTable(l, t);
            K(l).NewTable();
            K(l).NewTable();
        }

        public static void getEnumTable(IntPtr l, string t)
        {
            newTypeTable(l, t);
        }

        public static void addMember(IntPtr l, LuaCSFunction func)
        {
            pushValue(l, func);
            string name = func.Method.Name;
            if (name.EndsWith("_s"))
            {
                K(l).SetField(-3, name.Substring(0, name.Length - 2));
            }
            else
            {
                K(l).SetField(-2, name);
            }
        }

        public static void addMember(IntPtr l, string name, LuaCSFunction get, LuaCSFunction set, bool instance)
        {
            var k = K(l);
            k.CreateTable(2, 0);
            if (get == null)
            {
                k.PushNil();
            }
            else
            {
                pushValue(l, get);
            }
            k.RawSetInteger(-2, 1);
            if (set == null)
            {
                k.PushNil();
            }
            else
            {
                pushValue(l, set);
            }
            k.RawSetInteger(-2, 2);
            k.SetField(instance ? -2 : -3, name);
        }

        public static void addMember(IntPtr l, int v, string name)
        {
            K(l).PushInteger(v);
            K(l).SetField(-2, name);
        }

        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self)
        {
            createTypeMetatable(l, con, self, null);
        }

        // Instance table goes to registry[AssemblyQualifiedName], static table to registry[FullName];
        // __parent links both to the nearest registered base, binding it by reflection when missing.
        public static void createTypeMetatable(IntPtr l, LuaCSFunction con, Type self, Type parent)
        {
            var k = K(l);
            var st = LuaState.get(l);
            for (var p = parent; p != null && p != typeof(object) && p != typeof(ValueType); p = p.BaseType)
            {
                if (!registered(k, p) && LuaReflection.bindable(p))
                {
                    LuaReflection.bind(l, p);
                }
                if (registered(k, p))
                {
                    k.GetField(Reg.Index, p.AssemblyQualifiedName);
                    k.SetField(-2, "__parent");
                    k.GetField(Reg.Index, p.FullName);
                    k.SetField(-3, "__parent");
                    break;
                }
            }
            // instance table
            k.PushString(self.Name);
            k.SetField(-2, "__typename");
            k.RawGetInteger(Reg.Index, st.indexRef);
            k.SetField(-2, "__index");
            k.RawGetInteger(Reg.Index, st.newindexRef);
            k.SetField(-2, "__newindex");
            k.RawGetInteger(Reg.Index, st.baseRef);
            k.GetField(-1, "__gc");
            k.SetField(-3, "__gc");
            k.Pop(1);
            k.SetField((int)Reg.Index, self.AssemblyQualifiedName);
            // static table
            k.PushString("__fullname");
            k.PushString(self.AssemblyQualifiedName);
            k.RawSet(-4);
            k.RawGetInteger(Reg.Index, st.indexRef);
            k.SetField(-2, "__index");
            k.RawGetInteger(Reg.Index, st.newindexRef);
            k.SetField(-2, "__newindex");
            pushValue(l, con ?? noConstructor);
            k.SetField(-2, "__call");
            k.PushCopy(-1);
            k.SetMetaTable(-3);
            k.SetField((int)Reg.Index, self.FullName);
            k.Pop(1);
        }

        static int noConstructor(IntPtr l)
        {
            return error(l, "Can't new this object");
        }

        internal static bool registered(KLua k, Type t)
        {
            bool r = k.GetField(Reg.Index, t.AssemblyQualifiedName) == KType.Table;
            k.Pop(1);
            return r;
        }

        // ---- errors and protected calls ----

        public static int error(IntPtr l, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return error(l, e.ToString());
        }

        public static int error(IntPtr l, string err)
        {
            K(l).PushBoolean(false);
            K(l).PushString(err);
            return 2;
        }

        public static int pushTry(IntPtr l)
        {
            var st = LuaState.get(l);
            st.checkMainThread();
            K(l).RawGetInteger(Reg.Index, st.errorRef);
            return K(l).GetTop();
        }

        // For delegate setters: {"+=",f} gives 1, {"-=",f} gives 2, else 0; pushes the function for tables and functions.
        public static int extractFunction(IntPtr l, int p)
        {
            var k = K(l);
            switch (k.Type(p))
            {
                case KType.Nil:
                case KType.None:
                case KType.UserData:
                    return 0;
                case KType.Table:
                    k.RawGetInteger(p, 1);
                    int op = k.ToString(-1, false) == "+=" ? 1 : 2;
                    k.Pop(1);
                    k.RawGetInteger(p, 2);
                    return op;
                case KType.Function:
                    k.PushCopy(p);
                    return 0;
                default:
                    throw new Exception("expect valid Delegate");
            }
        }

        // ---- reading arguments (they throw; the wrapper turns the throw into a Lua error) ----

        static double number(KLua k, int p)
        {
            // Only a value of Lua type number passes, so a numeric string such as "12" throws
            // here, while luaL_checknumber and luaL_checkinteger, which SLua's number readers
            // call, convert it; the int, uint, long, float, double and enum readers all come
            // through here.
            if (k.Type(p) != KType.Number)
            {
                throw new Exception(string.Format("arg {0} expect number, got {1}", p, k.TypeName(p)));
            }
            return k.ToNumber(p);
        }

        static long integer(KLua k, int p)
        {
            number(k, p);
            return k.IsInteger(p) ? k.ToInteger(p) : (long)k.ToNumber(p);
        }

        public static object checkSelf(IntPtr l)
        {
            object o = checkObj(l, 1);
            if (o == null)
            {
                throw new Exception("expect self, but get null");
            }
            return o;
        }

        public static object checkObj(IntPtr l, int p)
        {
            var k = K(l);
            if (k.Type(p) != KType.UserData)
            {
                return null;
            }
            object o;
            LuaState.get(l).objs.TryGetValue(Marshal.ReadInt32(k.ToUserData(p)), out o);
            return o;
        }

        public static bool checkType(IntPtr l, int p, out string v)
        {
            var k = K(l);
            v = k.Type(p) == KType.UserData ? checkObj(l, p) as string : k.IsStringOrNumber(p) ? k.ToString(p, false) : null;
            return v != null;
        }

        public static bool checkType(IntPtr l, int p, out int v)
        {
            v = (int)integer(K(l), p);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out uint v)
        {
            v = (uint)integer(K(l), p);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out long v)
        {
            v = integer(K(l), p);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out float v)
        {
            v = (float)number(K(l), p);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out double v)
        {
            v = number(K(l), p);
            return true;
        }

        public static bool checkType(IntPtr l, int p, out bool v)
        {
            if (K(l).Type(p) != KType.Boolean)
            {
                throw new Exception(string.Format("arg {0} expect boolean, got {1}", p, K(l).TypeName(p)));
            }
            v = K(l).ToBoolean(p);
            return true;
        }

        // A light userdata, or a Lua string: then the pointer is to the string's bytes, which stay put
        // while the string is on the stack, that is, for the length of the call.
        public static bool checkType(IntPtr l, int p, out IntPtr v)
        {
            var k = K(l);
            if (k.Type(p) == KType.String)
            {
                v = lua_tolstring(l, p, out _);
            }
            else if (k.Type(p) == KType.LightUserData)
            {
                v = k.ToUserData(p);
            }
            else
            {
                throw new Exception(string.Format("arg {0} expect pointer, got {1}", p, k.TypeName(p)));
            }
            return true;
        }

        public static bool checkType(IntPtr l, int p, out LuaFunction f)
        {
            var k = K(l);
            f = null;
            if (k.Type(p) <= KType.Nil)
            {
                return true;
            }
            if (k.Type(p) != KType.Function)
            {
                throw new Exception(string.Format("arg {0} expect function, got {1}", p, k.TypeName(p)));
            }
            k.PushCopy(p);
            f = new LuaFunction(l, k.Ref(Reg.Index));
            return true;
        }

        public static bool checkType(IntPtr l, int p, out LuaTable t)
        {
            var k = K(l);
            t = null;
            if (k.Type(p) <= KType.Nil)
            {
                return true;
            }
            if (k.Type(p) != KType.Table)
            {
                throw new Exception(string.Format("arg {0} expect table, got {1}", p, k.TypeName(p)));
            }
            k.PushCopy(p);
            t = new LuaTable(l, k.Ref(Reg.Index));
            return true;
        }

        public static bool checkType(IntPtr l, int p, out Vector2 v)
        {
            float[] f = vec(l, p, 2);
            v = new Vector2(f[0], f[1]);
            return true;
        }

        public static bool checkType<T>(IntPtr l, int p, out T o) where T : class
        {
            object obj = checkVar(l, p);
            o = obj as T;
            if (obj != null && o == null)
            {
                throw new Exception(string.Format("arg {0} expect {1}, but get {2}", p, typeof(T).Name, obj.GetType().Name));
            }
            return true;
        }

        // Lua vectors are tables: SLua's array slots [1..n], or fields x/y/z.
        static float[] vec(IntPtr l, int p, int n)
        {
            var k = K(l);
            if (k.Type(p) != KType.Table)
            {
                throw new Exception(string.Format("arg {0} expect Vector{1}, got {2}", p, n, k.TypeName(p)));
            }
            var r = new float[n];
            for (int i = 0; i < n; i++)
            {
                if (k.RawGetInteger(p, i + 1) != KType.Number)
                {
                    k.Pop(1);
                    k.PushString("xyz".Substring(i, 1));
                    k.RawGet(p < 0 ? p - 1 : p);
                }
                r[i] = (float)k.ToNumber(-1);
                k.Pop(1);
            }
            return r;
        }

        public static bool checkArray<T>(IntPtr l, int p, out T[] ta)
        {
            var k = K(l);
            switch (k.Type(p))
            {
                case KType.Nil:
                case KType.None:
                    ta = null;
                    return true;
                case KType.String when typeof(T) == typeof(byte):
                    ta = (T[])(object)k.ToBuffer(p, false);
                    return true;
                case KType.UserData:
                    ta = (T[])checkObj(l, p);
                    return true;
                case KType.Table:
                    ta = (T[])checkVar(l, p, typeof(T[]));
                    return true;
                default:
                    throw new Exception(string.Format("arg {0} expect array, got {1}", p, k.TypeName(p)));
            }
        }

        public static bool checkEnum<T>(IntPtr l, int p, out T o) where T : struct
        {
            o = (T)Enum.ToObject(typeof(T), integer(K(l), p));
            return true;
        }

        // Numbers always come back as double.
        public static object checkVar(IntPtr l, int p)
        {
            var k = K(l);
            switch (k.Type(p))
            {
                case KType.Number:
                    return k.ToNumber(p);
                case KType.String:
                    return k.ToString(p, false);
                case KType.Boolean:
                    return k.ToBoolean(p);
                case KType.Function:
                    k.PushCopy(p);
                    return new LuaFunction(l, k.Ref(Reg.Index));
                case KType.Table:
                    int vn = vecKind(l, p);
                    if (vn == 2)
                    {
                        float[] f = vec(l, p, 2);
                        return new Vector2(f[0], f[1]);
                    }
                    if (vn == 3)
                    {
                        float[] f = vec(l, p, 3);
                        return new Vector3(f[0], f[1], f[2]);
                    }
                    k.PushCopy(p);
                    return new LuaTable(l, k.Ref(Reg.Index));
                case KType.UserData:
                    return checkObj(l, p);
                case KType.LightUserData:
                    return k.ToUserData(p);
                default:
                    return null;
            }
        }

        static int vecKind(IntPtr l, int p)
        {
            var k = K(l);
            var st = LuaState.get(l);
            if (!k.GetMetaTable(p))
            {
                return 0;
            }
            k.RawGetInteger(Reg.Index, st.vec2Ref);
            k.RawGetInteger(Reg.Index, st.vec3Ref);
            int r = k.RawEqual(-3, -2) ? 2 : k.RawEqual(-3, -1) ? 3 : 0;
            k.Pop(3);
            return r;
        }

        // The value at p converted to t (reflection binding and delegate results).
        internal static object checkVar(IntPtr l, int p, Type t)
        {
            var k = K(l);
            var lt = k.Type(p);
            if (lt <= KType.Nil)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(object))
            {
                return checkVar(l, p);
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, integer(k, p));
            }
            if (t == typeof(LayerMask))
            {
                return (LayerMask)(int)integer(k, p);
            }
            if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
            {
                return Convert.ChangeType(number(k, p), t);
            }
            if (t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) && t != typeof(UIntPtr))
            {
                return Convert.ChangeType(integer(k, p), t);
            }
            if (t == typeof(bool))
            {
                checkType(l, p, out bool b);
                return b;
            }
            if (t == typeof(string))
            {
                checkType(l, p, out string s);
                return s;
            }
            if (t == typeof(IntPtr))
            {
                checkType(l, p, out IntPtr ip);
                return ip;
            }
            if (t == typeof(Vector2))
            {
                float[] f = vec(l, p, 2);
                return new Vector2(f[0], f[1]);
            }
            if (t == typeof(Vector3))
            {
                float[] f = vec(l, p, 3);
                return new Vector3(f[0], f[1], f[2]);
            }
            if (t == typeof(LuaFunction))
            {
                checkType(l, p, out LuaFunction f);
                return f;
            }
            if (t == typeof(LuaTable))
            {
                checkType(l, p, out LuaTable tb);
                return tb;
            }
            if (typeof(Delegate).IsAssignableFrom(t) && lt == KType.Function)
            {
                return LuaDelegation.toDelegate(l, p, t);
            }
            if (t.IsArray && lt == KType.Table)
            {
                p = k.AbsIndex(p);
                var a = Array.CreateInstance(t.GetElementType(), (int)k.RawLen(p));
                for (int i = 0; i < a.Length; i++)
                {
                    k.RawGetInteger(p, i + 1);
                    a.SetValue(checkVar(l, -1, t.GetElementType()), i);
                    k.Pop(1);
                }
                return a;
            }
            if (t == typeof(byte[]))
            {
                checkArray(l, p, out byte[] bytes);
                return bytes;
            }
            if (t == typeof(Type))
            {
                return checkTypeObject(l, p);
            }
            object o = checkVar(l, p);
            if (o != null && !t.IsInstanceOfType(o))
            {
                throw new Exception(string.Format("arg {0} expect {1}, but get {2}", p, t.Name, o.GetType().Name));
            }
            return o;
        }

        // A type table (its __fullname) or a type name.
        static Type checkTypeObject(IntPtr l, int p)
        {
            var k = K(l);
            string name;
            if (k.Type(p) == KType.Table)
            {
                k.PushString("__fullname");
                k.RawGet(p < 0 ? p - 1 : p);
                name = k.ToString(-1, false);
                k.Pop(1);
            }
            else
            {
                name = k.ToString(p, false);
            }
            Type t = name == null ? null : findType(name);
            if (t == null)
            {
                throw new Exception(string.Format("arg {0} expect Type, got {1}", p, name ?? k.TypeName(p)));
            }
            return t;
        }

        static Type findType(string name)
        {
            return Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
        }

        // Whether the value at p can be passed as t (overload choice).
        internal static bool canConvert(IntPtr l, int p, Type t)
        {
            var k = K(l);
            var lt = k.Type(p);
            if (lt <= KType.Nil)
            {
                return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(object))
            {
                return true;
            }
            switch (lt)
            {
                case KType.Number:
                    return t.IsEnum || t == typeof(decimal) || t == typeof(LayerMask) || t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) && t != typeof(UIntPtr);
                case KType.String:
                    return t == typeof(string) || t == typeof(byte[]) || t == typeof(IntPtr) || t == typeof(Type) && findType(k.ToString(p, false)) != null;
                case KType.Boolean:
                    return t == typeof(bool);
                case KType.Function:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case KType.Table:
                    return t == typeof(LuaTable) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Type) || t.IsArray;
                case KType.UserData:
                    object o = checkObj(l, p);
                    return o == null || t.IsInstanceOfType(o);
                case KType.LightUserData:
                    return t == typeof(IntPtr);
                default:
                    return false;
            }
        }

        // ---- pushing values ----

        public static void pushValue(IntPtr l, bool b) => K(l).PushBoolean(b);
        public static void pushValue(IntPtr l, int i) => K(l).PushInteger(i);
        public static void pushValue(IntPtr l, uint i) => K(l).PushInteger(i);
        public static void pushValue(IntPtr l, long i) => K(l).PushInteger(i);
        public static void pushValue(IntPtr l, ulong i) => K(l).PushInteger((long)i);
        public static void pushValue(IntPtr l, float f) => K(l).PushNumber(f);
        public static void pushValue(IntPtr l, double d) => K(l).PushNumber(d);
        public static void pushValue(IntPtr l, string s) => K(l).PushString(s);
        public static void pushValue(IntPtr l, Vector2 v) => pushVec(l, LuaState.get(l).vec2Ref, v.x, v.y);
        public static void pushValue(IntPtr l, Vector3 v) => pushVec(l, LuaState.get(l).vec3Ref, v.x, v.y, v.z);
        public static void pushValue(IntPtr l, UnityEngine.Object o) => pushVar(l, o);
        public static void pushValue(IntPtr l, Array a) => pushVar(l, a);
        public static void pushValue(IntPtr l, object o) => pushVar(l, o);

        // A C# function, as SLua pushes it: wrapped in the Lua closure that turns true/false,msg into
        // results or a Lua error. One wrapped closure per function, kept in the registry.
        public static void pushValue(IntPtr l, LuaCSFunction f)
        {
            var k = K(l);
            var st = LuaState.get(l);
            int r;
            if (!st.fnRefs.TryGetValue(f, out r))
            {
                k.CheckStack(3);
                k.RawGetInteger(Reg.Index, st.wrapRef);
                k.PushCFunction(LuaState.Root(p =>
                {
                    try
                    {
                        return f(p);
                    }
                    catch (Exception e)
                    {
                        return error(p, e);
                    }
                }));
                k.Call(1, 1);
                r = k.Ref(Reg.Index);
                st.fnRefs[f] = r;
            }
            k.RawGetInteger(Reg.Index, r);
        }

        public static void pushEnum(IntPtr l, int e)
        {
            K(l).PushInteger(e);
        }

        static void pushVec(IntPtr l, int mtRef, params float[] f)
        {
            var k = K(l);
            k.CreateTable(f.Length, 0);
            for (int i = 0; i < f.Length; i++)
            {
                k.PushNumber(f[i]);
                k.RawSetInteger(-2, i + 1);
            }
            k.RawGetInteger(Reg.Index, mtRef);
            k.SetMetaTable(-2);
        }

        public static void pushVar(IntPtr l, object o)
        {
            var k = K(l);
            switch (o)
            {
                case null:
                    k.PushNil();
                    break;
                case UnityEngine.Object u when u == null:
                    k.PushNil();
                    break;
                case bool b:
                    k.PushBoolean(b);
                    break;
                case string s:
                    k.PushString(s);
                    break;
                case float _:
                case double _:
                case decimal _:
                    k.PushNumber(Convert.ToDouble(o));
                    break;
                case ulong u:
                    k.PushInteger((long)u);
                    break;
                case Enum _:
                case IConvertible _ when o.GetType().IsPrimitive:
                    k.PushInteger(Convert.ToInt64(o));
                    break;
                case IntPtr ip:
                    k.PushLightUserData(ip);
                    break;
                case LayerMask m:
                    k.PushInteger(m.value);
                    break;
                case Vector2 v2:
                    pushValue(l, v2);
                    break;
                case Vector3 v3:
                    pushValue(l, v3);
                    break;
                case LuaCSFunction f:
                    pushValue(l, f);
                    break;
                case LuaVar v:
                    v.push(l);
                    break;
                default:
                    pushObject(l, o);
                    break;
            }
        }

        // One userdata per C# object (while Lua holds it); its metatable is that of the nearest
        // registered type along BaseType, binding the first public one by reflection if none is.
        static void pushObject(IntPtr l, object o)
        {
            var k = K(l);
            var st = LuaState.get(l);
            k.CheckStack(8);
            int id;
            if (st.ids.TryGetValue(o, out id))
            {
                k.RawGetInteger(Reg.Index, st.cacheRef);
                if (k.RawGetInteger(-1, id) == KType.UserData)
                {
                    k.Remove(-2);
                    return;
                }
                k.Pop(2);
            }
            id = ++st.nextId;
            st.ids[o] = id;
            st.objs[id] = o;
            Marshal.WriteInt32(k.NewUserData(4), id);
            pushMeta(l, o.GetType());
            k.SetMetaTable(-2);
            k.RawGetInteger(Reg.Index, st.cacheRef);
            k.PushCopy(-2);
            k.RawSetInteger(-2, id);
            k.Pop(1);
        }

        static void pushMeta(IntPtr l, Type t)
        {
            var k = K(l);
            for (var c = t; c != null && c != typeof(object); c = c.BaseType)
            {
                if (!registered(k, c) && LuaReflection.bindable(c))
                {
                    LuaReflection.bind(l, c.IsArray ? typeof(Array) : c);
                }
                if (k.GetField(Reg.Index, (c.IsArray ? typeof(Array) : c).AssemblyQualifiedName) == KType.Table)
                {
                    return;
                }
                k.Pop(1);
            }
            k.RawGetInteger(Reg.Index, LuaState.get(l).baseRef);
        }
    }
}
