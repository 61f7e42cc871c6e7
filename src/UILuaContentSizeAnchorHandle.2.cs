using System;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using Framework.UI;
using SLua;

public class UILuaContentSizeAnchorHandle : UILuaControlHandle
{
    /// <summary>
    /// 自动重建ContentSizeFitter
    /// </summary>
    public void ResetContentSize()
    {
        // Failures are logged, not thrown, so a script call never sees an exception from here.
        try
        {
            var rectTransform = (RectTransform) Target.transform;
            // Layouts are rebuilt first so child sizes are current before the grid heights below
            // are set.
            RebuildContentSizeFitter(rectTransform);
            SetContentSize(rectTransform);
        }
        catch (Exception ex)
        {
            DebugEx.LogError(ex.Message);
        }
    }
    /// <summary>
    /// 重建ContentSizeFitter
    /// </summary>
    private void RebuildContentSizeFitter(RectTransform rectTransform)
    {
        try
        {
            if (rectTransform == null)
                return;
            ContentSizeFitter contentSizeFitter = rectTransform.gameObject.GetComponent<ContentSizeFitter>();
            // Only objects that carry a ContentSizeFitter are rebuilt, but the walk still goes
            // down through every child.
            if (contentSizeFitter != null)
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);

            for (var i = 0; i < rectTransform.childCount; i++)
            {
                // A child without a RectTransform comes through as null and is skipped by the
                // check at the top.
                RebuildContentSizeFitter(rectTransform.GetChild(i) as RectTransform);
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    private void SetContentSize(RectTransform rectTransform)
    {
        try
        {
            if (rectTransform == null)
                return;
            GridLayoutGroup gridGroup = rectTransform.gameObject.GetComponent<GridLayoutGroup>();

            if (gridGroup != null)
            {
                // Rows are the child count divided by constraintCount, rounded up; 7 children at 3
                // per row give 3 rows. A constraintCount of 0 throws here.
                var row = rectTransform.childCount%gridGroup.constraintCount > 0 ? rectTransform.childCount/
                    gridGroup.constraintCount + 1 : rectTransform.childCount / gridGroup.constraintCount;
                // Spacing between rows is not counted: 3 rows of 100 with padding 10 and 10 give a
                // height of 320.
                var height = row * gridGroup.cellSize.y + gridGroup.padding.top + gridGroup.padding.bottom;
                // Only the height changes; the width is kept.
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
            }
            for (var i = 0; i < rectTransform.childCount; i++)
            {
                SetContentSize(rectTransform.GetChild(i) as RectTransform);
            }
        }
        catch (Exception)
        {
            throw;
        }
    }
}
