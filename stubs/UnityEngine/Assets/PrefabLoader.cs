// Stand-in for Unity's prefab assets: reads the stand-in's text prefab format into a GameObject template.
//
// Text prefab format (.prefab), one item per line; blank lines and lines starting with '#' are skipped:
//   Name [| inactive] [| layer N]   a GameObject. The first one is the root; a GameObject line indented deeper than
//                                   an earlier GameObject line is a child of the nearest such line.
//   [TypeName]                      a component on the GameObject above, by full or short type name from any loaded
//                                   assembly (e.g. [Framework.Waiting]). [RectTransform] turns the Transform into one;
//                                   [Transform] selects it. A component a RequireComponent already added is reused.
//   field = value                   a field (public or private) or settable property of the component above;
//                                   "a.b = v" reaches into a nested [Serializable] object, "a.2.b = v" into element 2 of list or array a. Values: numbers, true/false,
//                                   enum names, text (\n is a newline), "x y [z [w]]" for Vector2/3/4, Color, Quaternion,
//                                   Rect; a Sprite as "name width height" (blank); a Material as its shader name; "@path" for the GameObject (or, by the field's type, its component) at that
//                                   path below the root ("@" alone is the root; "@path:Type" its component of that type); "null"; arrays and lists split on ';'.
// The result is a template outside any scene: no Awake runs on it; Object.Instantiate makes live copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class PrefabLoader
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static GameObject Load(string name, string text)
        {
            GameObject root = null;
            Component current = null;
            var stack = new List<KeyValuePair<int, GameObject>>();
            var fields = new List<Tuple<Component, string, string>>();
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                var item = line.Trim();
                if (item.Length == 0 || item.StartsWith("#"))
                    continue;
                int indent = line.Length - line.TrimStart().Length;
                var go = stack.Count > 0 ? stack[stack.Count - 1].Value : null;
                if (item.StartsWith("["))
                {
                    var type = FindType(item.Trim('[', ']'));
                    var existing = go.GetComponent(type);
                    current = existing != null && existing.GetType() == type ? existing : go.AddComponent(type);
                }
                else if (item.Contains(" = "))
                {
                    int i = item.IndexOf(" = ", StringComparison.Ordinal);
                    fields.Add(Tuple.Create(current, item.Substring(0, i).Trim(), item.Substring(i + 3).Trim()));
                }
                else
                {
                    var parts = item.Split('|');
                    var child = new GameObject(parts[0].Trim(), false);
                    foreach (var opt in parts)
                    {
                        var o = opt.Trim();
                        if (o == "inactive")
                            child.m_activeSelf = false;
                        else if (o.StartsWith("layer "))
                            child.layer = int.Parse(o.Substring(6));
                    }
                    while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent)
                        stack.RemoveAt(stack.Count - 1);
                    if (stack.Count > 0)
                        child.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
                    else
                        root = child;
                    stack.Add(new KeyValuePair<int, GameObject>(indent, child));
                    current = child.transform;
                }
            }
            foreach (var f in fields)
                Assign(f.Item1, f.Item2, f.Item3, root);
            if (root != null)
                root.name = name;
            return root;
        }

        private static Type FindType(string typeName)
        {
            lock (s_types)
            {
                Type found;
                if (s_types.TryGetValue(typeName, out found))
                    return found;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (var t in asm.GetTypes())
                    {
                        if (typeof(Component).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName) && (found == null || t.FullName == typeName))
                            found = t;
                    }
                }
                if (found == null)
                    throw new ArgumentException("Prefab: no component type " + typeName);
                return s_types[typeName] = found;
            }
        }

        private static void Assign(object target, string path, string value, GameObject root)
        {
            var names = path.Split('.');
            for (int i = 0; ; i++)
            {
                Type type;
                Func<object> get;
                Action<object> set;
                Member(target, names[i], out type, out get, out set);
                if (i == names.Length - 1)
                {
                    set(Parse(value, type, root));
                    return;
                }
                var inner = get();
                int n;
                if (type.IsArray && int.TryParse(names[i + 1], out n) && (inner == null || ((Array)inner).Length <= n))
                {
                    // "array.N.field = v": the array grows to hold element N.
                    var grown = Array.CreateInstance(type.GetElementType(), n + 1);
                    if (inner != null)
                        ((Array)inner).CopyTo(grown, 0);
                    set(inner = grown);
                }
                else if (inner == null)
                    set(inner = Object.NewInstance(type));
                target = inner;
            }
        }

        private static void Member(object target, string name, out Type type, out Func<object> get, out Action<object> set)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            int index;
            var list = target as IList;
            if (list != null && int.TryParse(name, out index))
            {
                // "list.N.field = v": element N of a list or array, added (as a new element) when missing.
                type = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
                while (list.Count <= index)
                    list.Add(type.IsValueType ? Activator.CreateInstance(type) : null);
                get = () => list[index];
                set = v => list[index] = v;
                return;
            }
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags);
                if (f != null)
                {
                    type = f.FieldType;
                    get = () => f.GetValue(target);
                    set = v => f.SetValue(target, v);
                    return;
                }
                var p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    type = p.PropertyType;
                    get = () => p.GetValue(target);
                    set = v => p.SetValue(target, v);
                    return;
                }
            }
            throw new ArgumentException("Prefab: " + target.GetType().Name + " has no field " + name);
        }

        private static object Parse(string s, Type type, GameObject root)
        {
            if (type == typeof(string))
                return s.Replace("\\n", "\n");
            if (s == "null" && !type.IsValueType)
                return null;
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (type.IsPrimitive)
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = s.Length == 0 ? new string[0] : s.Split(';');
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items)
                    list.Add(Parse(item.Trim(), element, root));
                if (!type.IsArray)
                    return list;
                var arr = Array.CreateInstance(element, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (type == typeof(Sprite) && !s.StartsWith("@"))
            {
                // A blank placeholder sprite: "name width height".
                var w = s.Split(' ');
                var sprite = Sprite.Create(new Texture2D(int.Parse(w[1]), int.Parse(w[2])), new Rect(0, 0, int.Parse(w[1]), int.Parse(w[2])), new Vector2(0.5f, 0.5f));
                sprite.name = w[0];
                return sprite;
            }
            if (type == typeof(Material) && !s.StartsWith("@"))
                return new Material(Shader.Find(s));
            if (typeof(Object).IsAssignableFrom(type))
            {
                var at = s.Substring(1).Split(':');
                var path = at[0].Trim('/');
                var t = path.Length == 0 ? root.transform : root.transform.Find(path);
                if (t == null)
                    throw new ArgumentException("Prefab: no object at " + s);
                return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(at.Length > 1 ? FindType(at[1]) : type);
            }
            var numbers = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            foreach (var ctor in type.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length != numbers.Length)
                    continue;
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = Convert.ChangeType(numbers[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            throw new ArgumentException("Prefab: cannot read '" + s + "' as " + type.Name);
        }
    }
}
