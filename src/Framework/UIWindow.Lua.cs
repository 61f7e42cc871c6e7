using SLua;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// The window's Lua table and the Lua entry: Framework.UIWindow.Open(path, onOpen) loads the
    /// window prefab at path and hands its table to onOpen.
    /// </summary>
    [CustomLuaClass]
    public partial class UIWindow
    {
        /// <summary>
        /// The window's context table: its handles by name, gameObject, window, and what the
        /// scripts and components set in it.
        /// </summary>
        public LuaTable Table { get; private set; }

        public static void Open(string path, LuaFunction onOpen)
        {
            LuaState state = LuaState.get(onOpen.L);
            ResourceHelper.Instance.LoadAsset<GameObject>(path, prefab =>
            {
                if (prefab == null)
                {
                    Debug.LogErrorFormat("Framework.UIWindow.Open: no window at {0}", path);
                    return;
                }
                GameObject go = Instantiate(prefab);
                go.name = prefab.name;
                UIWindow window = go.GetComponent<UIWindow>() ?? go.AddComponent<UIWindow>();
                window.Table = new LuaTable(state);
                go.AddComponent<UILuaContext>().Create(window, window.Table);
                onOpen.call(window.Table);
                onOpen.Dispose();
            });
        }

        /// <summary>
        /// Sets key in the window's table, bypassing its metatable.
        /// </summary>
        public void RawSet(string key, object value)
        {
            Table[key] = value;
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
