/*
 * Keeps a set of child items made from one prefab under this object and lets a Lua update function
 * fill each item. Create stores the script function and asks the window to load the prefab. It
 * then instantiates more copies or hides the extra ones, and calls the function for each shown
 * item with a 1-based index and the item's context. Refresh runs the stored function again over
 * the active items. Clear destroys the items, disposes the function and moves the object back to
 * the origin.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    public class UILuaFixedListHandle : UILuaControlHandle
    {
        private LuaFunction _updateFunc;
        /// <summary>
        /// Items are reused across Create calls; hidden ones stay in the list and are shown again
        /// when a later count needs them.
        /// </summary>
        List<UILuaContext> _items = new List<UILuaContext>();

        [DoNotToLua]
        public override void Start()
        {
            base.Start();
        }

        [DoNotToLua]
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clear already disposes and nulls _updateFunc; the check below finds it null then.
            Clear();
            // With the list set to null, any later Clear call skips its body.
            _items = null;

            if (_updateFunc != null)
            {
                _updateFunc.Dispose();
                _updateFunc = null;
            }
        }

        public override void Clear()
        {
            base.Clear();
            if(_items != null)
            {
                for (int i = 0; i < _items.Count; ++i)
                {
                    GameObject go = _items[i].gameObject;
                    // DestroyImmediate removes each item during this call, so the list can be
                    // emptied straight after the loop.
                    DestroyImmediate(go);
                    go = null;
                }

                if (_updateFunc != null)
                {
                    _updateFunc.Dispose();
                    _updateFunc = null;
                }
                _items.Clear();

                ResetPosition();
            }
        }

        public void Create(string path, int count, LuaFunction update)
        {
            // A different function replaces the stored one, so the old one is disposed first;
            // passing the same function again keeps it alive.
            if (_updateFunc != null && _updateFunc != update)
            {
                _updateFunc.Dispose();
                _updateFunc = null;
            }
            _updateFunc = update;

            path = "UI/" + path;
            if (Window != null && update != null)
            {
                Window.LoadObject<GameObject>(path, prefab =>
                {
                    // The prefab arrives later. If Create was called again in the meantime with
                    // another function, this older request is dropped so that only the newest
                    // count is applied.
                    if (update != _updateFunc)
                    {
                        return;
                    }
                    
                    // Example: with 5 items and count 3, items 3 and 4 (0-based) are hidden; with
                    // count 7, two new copies are made.
                    if(count < _items.Count)
                    {
                        for(int i = count; i < _items.Count; ++i)
                        {
                            _items[i].gameObject.SetActive(false);
                        }
                    }
                    else if(count > _items.Count)
                    {
                        int c = count - _items.Count;
                        for (int i = 0; i < c; ++i)
                        {
                            Transform t = Instantiate<GameObject>(prefab).transform;
                            t.SetParent(transform);
                            t.localPosition = Vector3.zero;
                            t.localRotation = Quaternion.identity;
                            t.localScale = Vector3.one;
                            t.name = prefab.name;
                            UILuaContext ctx = t.gameObject.AddComponent<UILuaContext>();
                            // Each copy gets its own context bound to the window, and that
                            // context's Context is what the update function receives.
                            ctx.Create(Window, null);
                            _items.Add(ctx);
                        }
                    }

                    for (int i = 0; i < count; ++i)
                    {
                        _items[i].gameObject.SetActive(true);
                        // Lua indices start at 1, so item 0 is passed as 1.
                        update.call(i + 1, _items[i].Context);
                    }
                });
            }
        }

        public void Refresh()
        {
            if(_updateFunc != null)
            {
                for (int i = 0; i < _items.Count; ++i)
                {
                    // Only active items are updated, so items hidden by a smaller count are
                    // skipped.
                    if (_items[i].gameObject.activeSelf)
                    {
                        _updateFunc.call(i + 1, _items[i].Context);
                    }
                }
            }

            ResetPosition();
        }

        public void ResetPosition()
        {
            transform.localPosition = Vector3.zero;
        }

        public void ForceRebuildLayout()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        }

        public void SetHoriLayoutGroupVals(float spacingVal) {
            HorizontalLayoutGroup horizontalLayoutGroup = this.gameObject.GetComponent<HorizontalLayoutGroup>();
            if (horizontalLayoutGroup != null) {
                horizontalLayoutGroup.spacing = spacingVal;
            } else {
                Debug.Log("HorizontalLayoutGroup is Null!!!");
            }
        }

    }
}
