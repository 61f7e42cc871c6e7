/*
 * Connects a FlexibleVerticalLoopLayout to Lua. Create loads a prefab through the window and hands
 * it to the layout. It also installs two callbacks: one passes an item's index and context to the
 * script update function, the other passes an index to the visible function. The layout then lists
 * count entries. A context is added to each of its game objects the first time the update callback
 * sees that object, and later calls reuse it.
 */
using UnityEngine;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(FlexibleVerticalLoopLayout))]
    public class UILuaFlexibleVerticalLoopListHandle : UILuaControlHandle
    {
        LuaFunction _updateFunc;
        FlexibleVerticalLoopLayout _control;
        FlexibleVerticalLoopLayout Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<FlexibleVerticalLoopLayout>();
                }
                return _control;
            }
        }
        
        [DoNotToLua]
        public override void Start()
        {
            base.Start();
        }

        [DoNotToLua]
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_updateFunc != null)
            {
                _updateFunc.Dispose();
                _updateFunc = null;
            }
        }
        
        public override void Clear()
        {
            base.Clear();
        }

        public void Create(string path, int count, LuaFunction update,LuaFunction visible,bool scrollToBottom)
        {
            // The replaced function is disposed here; the one kept in _updateFunc is disposed only
            // in OnDestroy.
            if (_updateFunc != null && _updateFunc != update)
                _updateFunc.Dispose();
            _updateFunc = update;
            if (Window != null && update != null)
            {
                Window.LoadObject<GameObject>("UI/" + path, prefab =>
                {
                    // A later Create with a different function makes this pending load stale, so
                    // it does nothing.
                    if(update != _updateFunc)
                    {
                        return;
                    }

                    Control._prefab = prefab;
                    Control.updateCallback = (index, go) =>
                    {
                        UILuaContext context = go.GetComponent<UILuaContext>();
                        if(context == null)
                        {
                            context = go.AddComponent<UILuaContext>();
                            context.Create(Window, null);
                        }
                        // The index goes to the script exactly as the layout reports it, without
                        // the +1 shift the loop and fixed list handles apply.
                        update.call(index, context.Context);
                    };
                    Control.visibleCallback = (index) =>
                    {
                        visible.call(index);
                    };
                    Control.ListContent(count, scrollToBottom);
                });
            }
        }

        public void ScrollToBottom()
        {
            Control.ScrollToBottom();
        }

        public void Reset()
        {
            Control.Reset();
        }
    }
}
