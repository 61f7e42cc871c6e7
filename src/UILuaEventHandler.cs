/*
 * Keeps the horizontal delta of each drag event and, when the drag ends, passes it to Lua OnDrag
 * if its size reaches the threshold.
 */
using Framework;
using SLua;
using UnityEngine;
using UnityEngine.EventSystems;

public class UILuaEventHandler : UILuaControlHandle, IDragHandler, IEndDragHandler
{
    public LuaFunction OnDrag;
    private float lastDragAxisX;

    [DoNotToLua][Header("水平拖拽事件生效阀值")]
    public float dragThresholdVal = 6.0f;

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // Only the last frame's delta is kept, not the total. A drag that slows to 2 pixels in its
        // last frame does not fire at a threshold of 6.
        lastDragAxisX = eventData.delta.x;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (OnDrag != null && Mathf.Abs(lastDragAxisX) >= dragThresholdVal)
        {
            OnDrag.call(lastDragAxisX);
            lastDragAxisX = 0f;
        }
    }
}
