// Stand-in for UnityEngine.GameObject: components, activation and lookup by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroyOnLoad;
        private Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>attach=false makes an object outside any scene (a prefab template or a clone being built).</summary>
        internal GameObject(string name, bool attach)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            if (attach)
                AttachToScene();
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here, unlike Unity, where a layer outside 0 to 31 logs an error and is
        /// not set.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_inScene && !m_destroyed && ActiveChain; }
        }

        /// <summary>Active itself and all parents, in a scene or not (prefab templates count).</summary>
        internal bool ActiveChain
        {
            get
            {
                for (var t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_go.m_activeSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            m_activeSelf = value;
            EngineLoop.RefreshTree(this);
        }

        /// <summary>Puts this tree into the scene and runs Awake/OnEnable where active.</summary>
        internal void AttachToScene()
        {
            foreach (var go in Tree())
            {
                go.m_inScene = true;
                EngineLoop.Register(go);
            }
            EngineLoop.RefreshTree(this);
        }

        internal List<GameObject> Tree()
        {
            var list = new List<GameObject>();
            CollectTree(list, false);
            return list;
        }

        internal void CollectTree(List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !m_activeSelf)
                return;
            list.Add(this);
            foreach (var child in m_transform.m_children)
                child.m_go.CollectTree(list, activeOnly);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Only the first type of each RequireComponent attribute is added here, unlike Unity,
            // where RequireComponent can name a second and a third type that are added as well.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            return AddRaw(componentType);
        }

        internal Component AddRaw(Type componentType)
        {
            if (componentType == typeof(Transform))
                return m_transform;
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform))
                {
                    var rt = new RectTransform();
                    rt.m_go = this;
                    rt.TakeOver(m_transform);
                    m_components[0] = rt;
                    m_transform = rt;
                }
                return m_transform;
            }
            var c = (Component)NewInstance(componentType);
            c.m_go = this;
            m_components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && m_inScene)
            {
                EngineLoop.Register(mb);
                mb.Refresh();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
                EngineLoop.Kill(mb);
            c.m_destroyed = true;
            m_components.Remove(c);
        }

        internal override void DestroyNow()
        {
            EngineLoop.DestroyTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        /// <summary>By the name of the component's class or of one of its base classes.</summary>
        public Component GetComponent(string type)
        {
            foreach (var c in m_components)
            {
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type)
                        return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components)
            {
                if (c is T)
                    list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            var gos = new List<GameObject>();
            if (includeInactive || ActiveChain)
                CollectTree(gos, !includeInactive);
            foreach (var go in gos)
            {
                foreach (var c in go.m_components)
                {
                    if (c is T)
                        result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (!t.m_go.ActiveChain)
                    continue;
                var c = t.m_go.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        /// <summary>An active object by name, or by path ("a/b/c"; a leading '/' anchors at a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in EngineLoop.Objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy || rooted && (object)go.m_transform.m_parent != null)
                    continue;
                if (parts.Length == 1)
                    return go;
                var t = go.m_transform.Find(parts[1]);
                if (t != null && t.m_go.activeInHierarchy)
                    return t.m_go;
            }
            return null;
        }
    }
}
