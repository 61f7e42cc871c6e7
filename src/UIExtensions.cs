using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Size and order helpers the list handles call on their transforms.
/// </summary>
public static class UIExtensions
{
    /// <summary>
    /// The padding the layout group on t keeps around its children (its left padding), 0 without
    /// one.
    /// </summary>
    public static int PaddingAreaAround(this Transform t)
    {
        LayoutGroup group = t.GetComponent<LayoutGroup>();
        return group != null ? group.padding.left : 0;
    }

    /// <summary>
    /// Grows the rect by the padding on every side.
    /// </summary>
    public static void PaddingAreaExpand(this RectTransform rt, int around)
    {
        rt.sizeDelta += new Vector2(around * 2, around * 2);
    }

    /// <summary>
    /// The rect's size as laid out now.
    /// </summary>
    public static Vector2 RectTransformGetSize(this RectTransform rt)
    {
        return rt.rect.size;
    }

    /// <summary>
    /// Moves t behind its siblings, so a recycled row follows the others.
    /// </summary>
    public static void ChildResetSiblingIndex(this Transform t)
    {
        t.SetAsLastSibling();
    }
}
