// Stand-in for UnityEngine.UI.ScrollRect: the content's position within the viewport as a normalized position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>No dragging or inertia; content is taken as a direct child of the viewport, unrotated and unscaled.</summary>
    public partial class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private RectTransform m_Viewport;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        private RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        /// <summary>(0,0) shows the content's bottom-left, (1,1) its top-right; 1 or 0 on an axis where the content fits.</summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        private float ContentMin(int axis)
        {
            var r = m_Content.rect;
            return (axis == 0 ? r.xMin : r.yMin) + (axis == 0 ? m_Content.localPosition.x : m_Content.localPosition.y);
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null)
                return 0;
            var view = ViewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin, contentMin = ContentMin(axis);
            float hidden = (axis == 0 ? m_Content.rect.width - view.width : m_Content.rect.height - view.height);
            if (hidden <= 0 || Mathf.Approximately(hidden, 0))
                return viewMin > contentMin ? 1 : 0;
            return (viewMin - contentMin) / hidden;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
                return;
            LayoutRebuilder.RebuildDirty();
            var view = ViewRect.rect;
            float hidden = axis == 0 ? m_Content.rect.width - view.width : m_Content.rect.height - view.height;
            // A value outside 0 to 1 puts the content past its edge, and it stays there because
            // this stub has no movement type; Unity's default elastic movement pulls it back in
            // LateUpdate.
            float target = (axis == 0 ? view.xMin : view.yMin) - value * hidden;
            var p = m_Content.localPosition;
            if (axis == 0)
                p.x += target - ContentMin(0);
            else
                p.y += target - ContentMin(1);
            m_Content.localPosition = p;
        }
    }
}
