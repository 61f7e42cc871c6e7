/*
 * Lua-exposed handle that forwards ResetContentSize to the ContentSizeAnchor required on the same
 * object, fetching that component on first use and caching it.
 */
using UnityEngine;
using UnityEngine.UI;
using SLua;
using Framework;

[CustomLuaClass]
[RequireComponent(typeof(ContentSizeAnchor))]
public class UILuaContentSizeAnchorHandle : UILuaControlHandle {

    private ContentSizeAnchor _control;
    private ContentSizeAnchor Control
    {
        get
        {
            if (_control == null)
            {
                _control = GetComponent<ContentSizeAnchor>();
            }
            return _control;
        }
    }

    public void ResetContentSize()
    {
        Control.ResetContentSize(); 
    }
}
