/*
 * Exposes the FlexibleCutoutMask on the same object to Lua. The properties and methods forward to
 * the mask, which is looked up on first use, and Awake sends the mask's clicks to the Lua OnClick.
 */
using SLua;
using UnityEngine;

[CustomLuaClass]
public class UILuaGuideMaskHandler : Framework.UILuaControlHandle
{
    private FlexibleCutoutMask _control;

    public LuaFunction OnClick { get; set; }

    private FlexibleCutoutMask Control
    {
        get
        {
            if (_control == null)
            {
                _control = GetComponent<FlexibleCutoutMask>();
            }
            return _control;
        }
    }

    public bool showCutoutRect
    {
        get { return Control.showCutoutRect; }
        set { Control.showCutoutRect = value; }
    }

    public bool showBlockMask
    {
        get { return Control.showBlockMask; }
        set { Control.showBlockMask = value; }
    }

    public bool cutoutInteractable
    {
        get { return Control.cutoutInteractable; }
        set { Control.cutoutInteractable = value; }
    }

    private void Awake()
    {
        Control.OnClick = () =>
        {
            // OnClick is read when the click happens, so Lua can set or replace it after Awake.
            if (OnClick != null) OnClick.call();
        };
    }

    public void UpdateMaskArea(Vector2 center, Vector2 size)
    {
        Control.UpdateMaskArea(center, size);
    }

    public void SetDirty()
    {
        Control.SetDirty();
    }
}
