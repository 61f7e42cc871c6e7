using UnityEngine;
using SLua;

namespace Framework
{
    /// <summary>
    /// The Lua side of a window or a list item: a table holding the object's handles by their
    /// GameObject names, the gameObject and the window.
    /// </summary>
    [CustomLuaClass]
    public class UILuaContext : MonoBehaviour
    {
        public LuaTable Context { get; private set; }

        /// <summary>
        /// Fills table (a new one in the window's Lua state when null) for this object.
        /// </summary>
        public void Create(UIWindow window, LuaTable table)
        {
            Context = table ?? new LuaTable(LuaState.get(window.Table.L));
            Context["gameObject"] = gameObject;
            Context["window"] = window;
            foreach (UILuaControlHandle handle in GetComponentsInChildren<UILuaControlHandle>(true))
            {
                Context[handle.gameObject.name] = handle;
            }
        }

        void OnDestroy()
        {
            if (Context != null)
            {
                Context.Dispose();
                Context = null;
            }
        }
    }
}
