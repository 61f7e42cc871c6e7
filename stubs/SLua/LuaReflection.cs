// Stand-in for SLua's LuaDelegation and for its bindings of types with no generated Lua_* file (bound by reflection).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;
using KLua = KeraLua.Lua;
using KType = KeraLua.LuaType;
using Reg = KeraLua.LuaRegistry;

namespace SLua
{
    public class LuaDelegation : LuaObject
    {
        static readonly Dictionary<Type, Func<LuaDelegate, Delegate>> factories = new Dictionary<Type, Func<LuaDelegate, Delegate>>();

        // op: 0 = set, 1 = += ({"+=",f}), 2 = -= ({"-=",f}).
        public static int checkDelegate<T>(IntPtr l, int p, out T d) where T : class
        {
            Delegate v;
            int op = checkDelegate(l, p, typeof(T), out v);
            d = (T)(object)v;
            return op;
        }

        internal static int checkDelegate(IntPtr l, int p, Type t, out Delegate d)
        {
            var k = KLua.FromIntPtr(l);
            int op = extractFunction(l, p);
            var lt = k.Type(p);
            if (lt == KType.Table || lt == KType.Function)
            {
                d = k.Type(-1) == KType.Function ? toDelegate(l, -1, t) : null;
                k.Pop(1);
            }
            else
            {
                d = (Delegate)checkObj(l, p);
            }
            return op;
        }

        // The same Lua function gives the same delegate (per delegate type); it always calls on the main state.
        internal static Delegate toDelegate(IntPtr l, int p, Type t)
        {
            var k = KLua.FromIntPtr(l);
            var st = LuaState.get(l);
            p = k.AbsIndex(p);
            k.CheckStack(4);
            k.RawGetInteger(Reg.Index, st.delegateRef);
            k.PushCopy(p);
            LuaDelegate ld;
            if (k.RawGet(-2) == KType.Number)
            {
                ld = st.delegates[(int)k.ToInteger(-1)];
                k.Pop(2);
            }
            else
            {
                k.Pop(1);
                k.PushCopy(p);
                int r = k.Ref(Reg.Index);
                ld = new LuaDelegate(st.L, r);
                st.delegates[r] = ld;
                k.PushCopy(p);
                k.PushInteger(r);
                k.RawSet(-3);
                k.Pop(1);
            }
            Delegate d;
            if (!ld.d.TryGetValue(t, out d))
            {
                Func<LuaDelegate, Delegate> make;
                if (!factories.TryGetValue(t, out make))
                {
                    var inv = t.GetMethod("Invoke");
                    var self = Expression.Parameter(typeof(LuaDelegate));
                    var ps = inv.GetParameters().Select(x => Expression.Parameter(x.ParameterType)).ToArray();
                    Expression body = Expression.Call(self, typeof(LuaDelegate).GetMethod("invoke"), Expression.Constant(inv.ReturnType),
                        Expression.NewArrayInit(typeof(object), ps.Select(x => Expression.Convert(x, typeof(object)))));
                    if (inv.ReturnType != typeof(void))
                    {
                        body = Expression.Convert(body, inv.ReturnType);
                    }
                    make = Expression.Lambda<Func<LuaDelegate, Delegate>>(Expression.Lambda(t, body, ps), self).Compile();
                    factories[t] = make;
                }
                d = make(ld);
                ld.d[t] = d;
            }
            return d;
        }
    }

    // Binds a type the way a generated Lua_* file would: methods (overloads chosen by argument count
    // and convertible types), properties, fields, events and delegate members ({"+=",f}/{"-=",f}),
    // constructors as __call; enums as tables of numbers. Parents are bound first.
    static class LuaReflection
    {
        const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

        internal static bool bindable(Type t)
        {
            return t.IsVisible && !t.ContainsGenericParameters && t != typeof(object) && t != typeof(ValueType)
                && !typeof(LuaVar).IsAssignableFrom(t) && t != typeof(UnityEngine.Vector2) && t != typeof(UnityEngine.Vector3);
        }

        static Dictionary<string, Type> names;

        // The Lua names of the public types of the UnityEngine stand-in and of Assembly-CSharp, and
        // of their namespaces (null), as SLua's generated bindings name them.
        internal static Dictionary<string, Type> Names
        {
            get
            {
                if (names != null)
                {
                    return names;
                }
                var all = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    bool game = asm.GetName().Name == "Assembly-CSharp";
                    if (!game && asm != typeof(LuaObject).Assembly)
                    {
                        continue;
                    }
                    foreach (var t in LuaObject.typesOf(asm))
                    {
                        if (!bindable(t) || typeof(LuaObject).IsAssignableFrom(t) || !game && !(t.Namespace ?? "").StartsWith("UnityEngine"))
                        {
                            continue;
                        }
                        string n = luaName(t);
                        all[n] = t;
                        for (int i = n.LastIndexOf('.'); i > 0; i = n.LastIndexOf('.', i - 1))
                        {
                            all.TryAdd(n.Substring(0, i), null);
                        }
                    }
                }
                return names = all;
            }
        }

        internal static string luaName(Type t)
        {
            if (!t.IsGenericType)
            {
                return t.FullName.Replace('+', '.');
            }
            string n = t.Name.Split('`')[0] + "<" + string.Join(",", t.GetGenericArguments().Select(a => a.Name)) + ">";
            return t.Namespace == null ? n : t.Namespace + "." + n;
        }

        static bool usable(MemberInfo m)
        {
            if (m.IsDefined(typeof(DoNotToLuaAttribute), false) || m.IsDefined(typeof(ObsoleteAttribute), false))
            {
                return false;
            }
            var mb = m as MethodBase;
            // Methods with ref or out parameters are skipped here, whereas SLua's generated
            // bindings bind them and return the out values as extra results.
            return mb == null || !mb.ContainsGenericParameters
                && mb.GetParameters().All(p => !p.ParameterType.IsByRef && !p.ParameterType.IsPointer && !p.ParameterType.IsByRefLike);
        }

        internal static void bind(IntPtr l, Type t)
        {
            var k = KLua.FromIntPtr(l);
            if (LuaObject.registered(k, t))
            {
                return;
            }
            k.CheckStack(12);
            if (t.IsEnum)
            {
                LuaObject.getEnumTable(l, luaName(t));
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    k.PushInteger(Convert.ToInt64(f.GetValue(null)));
                    k.SetField(-2, f.Name);
                }
                k.SetField((int)Reg.Index, t.AssemblyQualifiedName);
                return;
            }
            if (t.BaseType != null && bindable(t.BaseType))
            {
                bind(l, t.BaseType);
            }
            LuaObject.getTypeTable(l, luaName(t));
            foreach (var g in t.GetMethods(Declared).Where(m => !m.IsSpecialName && usable(m)).GroupBy(m => (m.Name, m.IsStatic)))
            {
                var flags = BindingFlags.Public | (g.Key.IsStatic ? BindingFlags.Static : BindingFlags.Instance);
                var all = t.GetMethods(flags).Where(m => m.Name == g.Key.Name && !m.IsSpecialName && usable(m)).ToArray<MethodBase>();
                LuaObject.pushValue(l, call(all, g.Key.IsStatic ? 1 : 2, g.Key.IsStatic));
                k.SetField(g.Key.IsStatic ? -3 : -2, g.Key.Name);
            }
            // Indexers are skipped here, whereas SLua's generated bindings expose them as getItem
            // and setItem.
            foreach (var p in t.GetProperties(Declared).Where(p => p.GetIndexParameters().Length == 0 && usable(p)))
            {
                var gm = p.GetGetMethod();
                var sm = p.GetSetMethod();
                bool st = (gm ?? sm).IsStatic;
                member(l, p.Name, p.PropertyType, st, gm == null ? null : (Func<object, object>)p.GetValue, sm == null ? null : (Action<object, object>)p.SetValue);
            }
            foreach (var f in t.GetFields(Declared).Where(usable))
            {
                bool ro = f.IsInitOnly || f.IsLiteral;
                member(l, f.Name, f.FieldType, f.IsStatic, f.GetValue, ro ? null : (Action<object, object>)f.SetValue);
            }
            foreach (var e in t.GetEvents(Declared).Where(usable))
            {
                var ev = e;
                LuaCSFunction set = x =>
                {
                    object self = ev.AddMethod.IsStatic ? null : LuaObject.checkSelf(x);
                    Delegate d;
                    int op = LuaDelegation.checkDelegate(x, 2, ev.EventHandlerType, out d);
                    if (op == 0)
                    {
                        throw new Exception("event " + ev.Name + " can only use += or -=");
                    }
                    if (op == 1)
                    {
                        ev.AddEventHandler(self, d);
                    }
                    else
                    {
                        ev.RemoveEventHandler(self, d);
                    }
                    LuaObject.pushValue(x, true);
                    return 1;
                };
                LuaObject.addMember(l, e.Name, null, set, !e.AddMethod.IsStatic);
            }
            LuaCSFunction ctor = null;
            if (!t.IsAbstract)
            {
                var cs = t.GetConstructors().Where(usable).ToArray<MethodBase>();
                if (cs.Length > 0 || t.IsValueType)
                {
                    ctor = call(cs, 2, true, t);
                }
            }
            LuaObject.createTypeMetatable(l, ctor, t, t.BaseType);
        }

        // A property or field: {get,set}; delegate-typed ones are set-only with the SLua op codes.
        static void member(IntPtr l, string name, Type type, bool isStatic, Func<object, object> get, Action<object, object> set)
        {
            bool isDelegate = typeof(Delegate).IsAssignableFrom(type);
            LuaCSFunction getter = null, setter = null;
            if (get != null && !isDelegate)
            {
                getter = x =>
                {
                    object v = get(isStatic ? null : LuaObject.checkSelf(x));
                    LuaObject.pushValue(x, true);
                    LuaObject.pushVar(x, v);
                    return 2;
                };
            }
            if (set != null)
            {
                setter = x =>
                {
                    object self = isStatic ? null : LuaObject.checkSelf(x);
                    object v;
                    if (isDelegate)
                    {
                        Delegate d;
                        int op = LuaDelegation.checkDelegate(x, 2, type, out d);
                        Delegate cur = op == 0 || get == null ? null : (Delegate)get(self);
                        v = op == 0 ? d : op == 1 ? Delegate.Combine(cur, d) : Delegate.Remove(cur, d);
                    }
                    else
                    {
                        v = LuaObject.checkVar(x, 2, type);
                    }
                    set(self, v);
                    LuaObject.pushValue(x, true);
                    return 1;
                };
            }
            LuaObject.addMember(l, name, getter, setter, !isStatic);
        }

        static bool isParams(ParameterInfo p)
        {
            return p.IsDefined(typeof(ParamArrayAttribute), false);
        }

        // Calls the first overload whose parameter count and types fit the Lua arguments from `first` on.
        static LuaCSFunction call(MethodBase[] ms, int first, bool isStatic, Type valueType = null)
        {
            return l =>
            {
                var k = KLua.FromIntPtr(l);
                int argc = k.GetTop() - first + 1;
                object self = isStatic ? null : LuaObject.checkSelf(l);
                if (argc == 0 && valueType != null && valueType.IsValueType)
                {
                    LuaObject.pushValue(l, true);
                    LuaObject.pushVar(l, Activator.CreateInstance(valueType));
                    return 2;
                }
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (argc > ps.Length || ps.Skip(argc).Any(p => !p.IsOptional && !isParams(p)))
                    {
                        continue;
                    }
                    bool fits = true;
                    for (int i = 0; i < argc && fits; i++)
                    {
                        fits = LuaObject.canConvert(l, first + i, ps[i].ParameterType);
                    }
                    if (!fits)
                    {
                        continue;
                    }
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        args[i] = i < argc ? LuaObject.checkVar(l, first + i, ps[i].ParameterType)
                            : isParams(ps[i]) ? Array.CreateInstance(ps[i].ParameterType.GetElementType(), 0) : Type.Missing;
                    }
                    object r = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(self, args);
                    LuaObject.pushValue(l, true);
                    if (m is MethodInfo mi && mi.ReturnType == typeof(void))
                    {
                        return 1;
                    }
                    LuaObject.pushVar(l, r);
                    return 2;
                }
                throw new Exception("No matched override function " + (ms.Length > 0 ? ms[0].Name : "ctor") + " to call");
            };
        }
    }
}
