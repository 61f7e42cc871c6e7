/*
 * Draws a tinted overlay across its whole rect with a rectangular hole placed by cutoutRect, built
 * as four strips that meet at the hole's corners. When cutoutInteractable is set, pointer raycasts
 * inside the hole pass through to whatever lies below. The rest of the overlay catches them and
 * reports clicks through OnClick. Moving the hole through UpdateMaskArea rebuilds the mesh, and so
 * does calling SetDirty after changing cutoutRect another way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using System;

public class FlexibleCutoutMask : MaskableGraphic, ICanvasRaycastFilter, IPointerClickHandler
{
    public Action OnClick;

    [SerializeField]
    private RectTransform cutoutRect;
    bool _showBlockMask = true;

    public float maskAlpha = 0.4f;

    public bool showBlockMask
    {
        // Only the alpha changes, to maskAlpha or to fully transparent; the RGB of the current
        // colour is kept.
        set { _showBlockMask = value; color = new Color(color.r, color.g, color.b, _showBlockMask ? maskAlpha : 0);}
        get { return _showBlockMask; }
    }

    public bool showCutoutRect = true;
    public bool cutoutInteractable = true;

    private Vector2 center
    {
        get { return cutoutRect.anchoredPosition; }
    }

    private Vector2 size
    {
        get { return cutoutRect.sizeDelta; }
    }

    [ContextMenu("SetDirty1")]
    void SetDirty1()
    {
        SetAllDirty();
    }
    public void SetDirty()
    {
        SetAllDirty();
    }

    /// <summary>
    /// Moves the hole to center (from the overlay's centre) and gives it size.
    /// </summary>
    public void UpdateMaskArea(Vector2 center, Vector2 size)
    {
        cutoutRect.anchoredPosition = center;
        cutoutRect.sizeDelta = size;
        SetAllDirty();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (cutoutInteractable)
        {
            // Returning false inside the hole makes the raycaster skip this graphic there; with
            // cutoutInteractable off, the whole rect blocks input, hole included.
            return !RectTransformUtility.RectangleContainsScreenPoint(cutoutRect, sp, eventCamera);
        }
        return true;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        if (showCutoutRect)
        {
            PopulateMeshImp(vh, true);
        }
        else
        {
            // With showCutoutRect off, the default full quad is drawn, covering the hole area too.
            base.OnPopulateMesh(vh);
        }
    }

    private void PopulateMeshImp(VertexHelper vh, bool lPreserveAspect)
    {
        var color32 = color;
        vh.Clear();

        var rect = GetPixelAdjustedRect();
        var v = new Vector4(-rectTransform.pivot.x * rectTransform.rect.width, -rectTransform.pivot.y * rectTransform.rect.height,
                (1-rectTransform.pivot.x) * rectTransform.rect.width, (1-rectTransform.pivot.y) * rectTransform.rect.height);

        // Hole edges become fractions of the overlay's width and height: a width of 800, center.x
        // of 100 and size.x of 200 give left 0.5 and right 0.75.
        float holeLeft = (rect.width * 0.5f + center.x - size.x / 2) / rect.width;
        float holeRight = (rect.width * 0.5f + center.x + size.x / 2) / rect.width;
        float holeBottom = (rect.height * 0.5f + center.y - size.y / 2) / rect.height;
        float holeTop = (rect.height * 0.5f + center.y + size.y / 2) / rect.height;

        // Clamping keeps a hole that reaches past the overlay on its border, so the strips on that
        // side shrink to nothing rather than extend outside the overlay.
        holeLeft = Mathf.Clamp01(holeLeft);
        holeRight = Mathf.Clamp01(holeRight);
        holeBottom = Mathf.Clamp01(holeBottom);
        holeTop = Mathf.Clamp01(holeTop);

        // Each fraction is lerped between the rect's pivot-relative edges to get local
        // coordinates.
        float holeX = v.x * (1 - holeLeft) + v.z * holeLeft; //洞左
        float holeZ = v.x * (1 - holeRight) + v.z * holeRight; //洞右
        float holeY = v.y * (1 - holeBottom) + v.w * holeBottom;//洞下
        float holeW = v.y * (1 - holeTop) + v.w * holeTop;//洞上

        var uv = Vector2.zero;
        // Left strip; the following blocks add the top, right and bottom strips, each as four new
        // vertices and two triangles.
        vh.AddVert(new Vector3(v.x, v.y), color32, uv);
        vh.AddVert(new Vector3(holeX, holeY), color32, uv);
        vh.AddVert(new Vector3(holeX, holeW), color32, uv);
        vh.AddVert(new Vector3(v.x, v.w), color32, uv);

        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);

        vh.AddVert(new Vector3(v.x, v.w), color32, uv);
        vh.AddVert(new Vector3(holeX, holeW), color32, uv);
        vh.AddVert(new Vector3(holeZ, holeW), color32, uv);
        vh.AddVert(new Vector3(v.z, v.w), color32, uv);

        vh.AddTriangle(4, 5, 6);
        vh.AddTriangle(6, 7, 4);

        vh.AddVert(new Vector3(v.z, v.w), color32, uv);
        vh.AddVert(new Vector3(holeZ, holeW), color32, uv);
        vh.AddVert(new Vector3(holeZ, holeY), color32, uv);
        vh.AddVert(new Vector3(v.z, v.y), color32, uv);

        vh.AddTriangle(8, 9, 10);
        vh.AddTriangle(10, 11, 8);

        vh.AddVert(new Vector3(v.z, v.y), color32, uv);
        vh.AddVert(new Vector3(holeZ, holeY), color32, uv);
        vh.AddVert(new Vector3(holeX, holeY), color32, uv);
        vh.AddVert(new Vector3(v.x, v.y), color32, uv);

        vh.AddTriangle(12, 13, 14);
        vh.AddTriangle(14, 15, 12);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(OnClick != null)
        OnClick();
    }
}
