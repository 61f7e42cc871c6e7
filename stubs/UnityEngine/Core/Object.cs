// Stand-in for UnityEngine.Object: identity, destruction, cloning and the "destroyed equals null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public partial class Object
    {
        private static int s_nextId;
        private int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        private string m_name = "";
        internal bool m_destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value;
        }

        public int GetInstanceID()
        {
            return m_id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.m_destroyed;
            bool yNull = ReferenceEquals(y, null) || y.m_destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        /// <summary>Marks an asset (not a GameObject or Component) destroyed.</summary>
        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
                EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored here, so an asset is marked destroyed either way,
            // unlike Unity, which refuses to destroy an asset unless that argument is true.
            if (obj)
                obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of a child object's tree is marked here, unlike Unity, which only logs a
            // warning for an object that is not a root and keeps nothing.
            if (go)
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        /// <summary>The first object of type T on an active GameObject in the scenes (assets and inactive objects are skipped).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineLoop.Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T)
                    return (T)(Object)go;
                var c = go.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        /// <summary>Asset types copy themselves; GameObjects and Components clone the whole tree.</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_id = System.Threading.Interlocked.Increment(ref s_nextId);
            copy.m_name = m_name + "(Clone)";
            return copy;
        }

        private static Object Clone(Object original)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
                return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var go = CloneTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                    CopySerialized(pair.Key, pair.Value, map, 0);
            }
            go.AttachToScene();
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.m_components)
            {
                var copy = go.AddRaw(c.GetType());
                if (c is Behaviour)
                    ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
                if (c is Transform)
                    ((Transform)copy).CopyLocal((Transform)c);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            lock (s_serialized)
            {
                if (s_serialized.TryGetValue(type, out result))
                    return result;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            lock (s_serialized)
                s_serialized[type] = result;
            return result;
        }

        internal static void CopySerialized(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                object v;
                if (TryCopyValue(f.GetValue(src), f.FieldType, map, depth, out v))
                    f.SetValue(dst, v);
            }
        }

        private static bool TryCopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || type.IsPrimitive || type.IsEnum || v is string)
                return true;
            var uo = v as Object;
            if (uo != null)
            {
                Object mapped;
                if (map.TryGetValue(uo, out mapped))
                    result = mapped;
                return true;
            }
            if (depth > 7 || v is Delegate)
                return false;
            if (type.IsArray)
            {
                var src = (Array)v;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    if (TryCopyValue(src.GetValue(i), type.GetElementType(), map, depth + 1, out e))
                        arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var et = type.GetGenericArguments()[0];
                foreach (var item in (IList)v)
                {
                    object e;
                    list.Add(TryCopyValue(item, et, map, depth + 1, out e) ? e : null);
                }
                result = list;
                return true;
            }
            // A struct other than a primitive or enum is kept as it is, so Object references
            // inside it still point at the source tree after Instantiate, unlike Unity, which
            // remaps references inside serialized structs to the clones.
            if (type.IsValueType)
                return true;
            if (!type.IsSerializable)
                return false;
            var copy = NewInstance(type);
            CopySerialized(v, copy, map, depth + 1);
            result = copy;
            return true;
        }

        internal static object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
