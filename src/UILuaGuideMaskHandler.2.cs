using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Framework;
using SLua;


public class UILuaGuideMaskHandler : UILuaControlHandle {

	///有时候会出现除数为0的问题(UpdateSizeTool.UpdateTransformRect)//接口
    public void UpdateMaskArea(Vector2 tarPos ,Vector2 size )
    {
		// UpdateMaskArea and SetDirty are passed on to gameObject, and nothing is done when it is
		// null.
		if (gameObject != null)
        gameObject.UpdateMaskArea(tarPos, size);
    }

    /// <summary>
    /// 状态改变按钮 不知道怎么让 unity绘制区域重刷 才加的
    /// </summary>
    public void SetDirty() {
        if (gameObject != null)
            gameObject.SetDirty();
    }

    public LuaFunction OnClick;
    public bool showCutoutRect;
    public bool showBlockMask;
    public bool cutoutInteractable;

}
