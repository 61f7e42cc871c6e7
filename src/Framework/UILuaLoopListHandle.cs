/*
 * Binds a VisualGridLayoutGroup to Lua. Create loads an item prefab through the window and gives
 * it to the grid together with a callback that passes each cell's 1-based index and context to the
 * script update function. It then sets the cell count. With the serialized m_AsyncLoad flag on,
 * the count rises by one cell per frame up to the grid's capacity and then jumps to the full
 * count, spreading the work over several frames. Clear stops such a fill and sets the count to
 * zero.
 */
using System.Collections;
using UnityEngine;
using Framework;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(VisualGridLayoutGroup))]
    public class UILuaLoopListHandle : UILuaControlHandle
    {
        LuaFunction _updateFunc;
        VisualGridLayoutGroup _control;
        VisualGridLayoutGroup Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<VisualGridLayoutGroup>();
                }
                return _control;
            }
        }

        [DoNotToLua]
        IEnumerator _asyncLoadCoroutine;
        [DoNotToLua]
        [SerializeField]
        private bool m_AsyncLoad;
        [DoNotToLua]
        private bool m_AsyncLoading = false;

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
            // A gradual fill still running would grow the grid again after the clear.
            if (_asyncLoadCoroutine != null)
            {
                StopCoroutine(_asyncLoadCoroutine);
                _asyncLoadCoroutine = null;
            }
            // Zero cells releases all displayed items. The script callback is disposed only in
            // OnDestroy or when Create is given another.
            Control.UpdateCellCount(0, null);
        }

        public void Create(string path, int count, LuaFunction update)
        {
            if (_updateFunc != null && _updateFunc != update)
                _updateFunc.Dispose();
            _updateFunc = update;
            if (Window != null && update != null)
            {
                Window.LoadObject<GameObject>("UI/" + path, prefab =>
                {
                    // A later Create with a different function makes this pending load stale, so
                    // it is ignored.
                    if(update != _updateFunc)
                    {
                        return;
                    }

                    // Any fill left from an earlier Create is stopped first, so two coroutines do
                    // not change the cell count together.
                    if (_asyncLoadCoroutine != null)
                    {
                        StopCoroutine(_asyncLoadCoroutine);
                        _asyncLoadCoroutine = null;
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

                        // The grid's index is shifted by one for Lua, so cell 0 is passed as 1.
                        int newIndex = index + 1;
                        if (m_AsyncLoading)
                        {
                            // Example: with count 3, grid index 3 gives newIndex 4, which is
                            // skipped during the fill.
                            if (count >= newIndex)
                            {
                                update.call(newIndex, context.Context);
                            }
                        }
                        else
                        {
                            update.call(newIndex, context.Context);
                        }
                    };

                    // A zero count needs no gradual fill.
                    if (count == 0 || !m_AsyncLoad)
                    {
                        m_AsyncLoading = false;
                        Control.UpdateCellCount(count, null);
                    }
                    else
                    {
                        m_AsyncLoading = true;
                        _asyncLoadCoroutine = AsyncUpdateCellCount(count);
                        StartCoroutine(_asyncLoadCoroutine);
                    }
                });
            }
        }

        [DoNotToLua]
        IEnumerator AsyncUpdateCellCount(int count)
        {
            // Capacity minus one, and at least 1. With capacity 10 and count 25, counts 1 to 9 are
            // set over nine frames and then 25 at once; with count 4 the loop stops at 4.
            int loopListCapacity = Mathf.Max(1, Control.loopListCapacity - 1);
            int loopCount = Mathf.Min(loopListCapacity, count);
            for (int index = 1; index <= loopCount; index++)
            {
                Control.UpdateCellCount(index, null);
                // Each step waits until the end of the current frame, so one cell is added per
                // frame.
                yield return new WaitForEndOfFrame();
            }

            if (count > loopCount)
            {
                Control.UpdateCellCount(count, null);
            }
            // With the flag cleared, later callbacks pass every index to the script again.
            m_AsyncLoading = false;
        }
        
        public void ResetPosition()
        {
            Control.ResetPosition();
        }

        public void Refresh()
        {
            Control.Refresh();
        }
    }
}
