/*
 * Lua-exposed handle that lets Lua call ResetContentSize on the ContentSizeStrecher that
 * RequireComponent keeps on the same object. The component is fetched on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(ContentSizeStrecher))]
    public class UILuaContentSizeStrecher : UILuaControlHandle
    {

        private ContentSizeStrecher _control;
        private ContentSizeStrecher Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<ContentSizeStrecher>();
                }
                return _control;
            }
        }

        public void ResetContentSize()
        {
            Control.ResetContentSize();
        }
    }
}
