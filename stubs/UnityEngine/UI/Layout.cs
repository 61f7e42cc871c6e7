// Stand-in for Unity's UI auto layout: RectOffset, LayoutGroup (horizontal, vertical, grid), ContentSizeFitter, LayoutRebuilder.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [System.Serializable]
    public partial class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Plain layout: children keep their own size (grid cells take cellSize) and are placed from the upper-left
    /// corner inside the padding, anchored there as Unity's driven children are.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class LayoutGroup : UIBehaviour
    {
        [SerializeField]
        protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; SetDirty(); } }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        internal List<RectTransform> ActiveChildren()
        {
            var list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var rt = transform.GetChild(i) as RectTransform;
                // Unity's layout groups also skip a child whose ILayoutIgnorer, such as a
                // LayoutElement, has ignoreLayout set; this stub keeps every active RectTransform
                // child.
                if (rt != null && rt.gameObject.activeInHierarchy)
                    list.Add(rt);
            }
            return list;
        }

        internal abstract void SetLayout();

        internal abstract Vector2 PreferredSize();

        /// <summary>As SetInsetAndSizeFromParentEdge(Left, x, w) and (Top, y, h).</summary>
        protected static void Place(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = child.anchorMax = new Vector2(0, 1);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(x + size.x * child.pivot.x, -(y + size.y * (1 - child.pivot.y)));
        }

        protected void SetDirty()
        {
            if (IsActive())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        /// <summary>
        /// Unity's group also marks its layout dirty when it is disabled, when its children change
        /// and, as a root group, when its rect's size changes; this stub marks it only from
        /// OnEnable and the property setters.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }

        internal abstract int Axis { get; }

        internal override void SetLayout()
        {
            float along = Axis == 0 ? m_Padding.left : m_Padding.top;
            foreach (var c in ActiveChildren())
            {
                // Unity's group can size children from their layout elements' preferred and
                // flexible sizes, expand them, and align them by childAlignment; this stub has
                // none of those settings and keeps each child's current rect size.
                var size = c.rect.size;
                if (Axis == 0)
                    Place(c, along, m_Padding.top, size);
                else
                    Place(c, m_Padding.left, along, size);
                along += (Axis == 0 ? size.x : size.y) + m_Spacing;
            }
        }

        internal override Vector2 PreferredSize()
        {
            var children = ActiveChildren();
            float sum = children.Count > 0 ? (children.Count - 1) * m_Spacing : 0, max = 0;
            foreach (var c in children)
            {
                var size = c.rect.size;
                sum += Axis == 0 ? size.x : size.y;
                max = Mathf.Max(max, Axis == 0 ? size.y : size.x);
            }
            return Axis == 0 ? new Vector2(sum + m_Padding.horizontal, max + m_Padding.vertical) : new Vector2(max + m_Padding.horizontal, sum + m_Padding.vertical);
        }
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int Axis
        {
            get { return 0; }
        }
    }

    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override int Axis
        {
            get { return 1; }
        }
    }

    /// <summary>Cells fill rows from the upper left.</summary>
    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount,
        }

        [SerializeField]
        protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField]
        protected Vector2 m_Spacing;
        [SerializeField]
        protected Constraint m_Constraint;
        [SerializeField]
        protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }

        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }

        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }

        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); } }

        private int Columns(int n)
        {
            if (m_Constraint == Constraint.FixedColumnCount)
                return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount)
                return Mathf.Max(1, (n + m_ConstraintCount - 1) / m_ConstraintCount);
            float width = rectTransform.rect.width - m_Padding.horizontal + m_Spacing.x + 0.001f;
            return Mathf.Max(1, Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x)));
        }

        internal override void SetLayout()
        {
            var children = ActiveChildren();
            int cols = Columns(children.Count);
            for (int i = 0; i < children.Count; i++)
                Place(children[i], m_Padding.left + i % cols * (m_CellSize.x + m_Spacing.x), m_Padding.top + i / cols * (m_CellSize.y + m_Spacing.y), m_CellSize);
        }

        internal override Vector2 PreferredSize()
        {
            int n = ActiveChildren().Count, cols = Mathf.Min(Columns(n), Mathf.Max(n, 1)), rows = (n + cols - 1) / cols;
            return new Vector2(m_Padding.horizontal + cols * m_CellSize.x + Mathf.Max(0, cols - 1) * m_Spacing.x,
                m_Padding.vertical + rows * m_CellSize.y + Mathf.Max(0, rows - 1) * m_Spacing.y);
        }
    }

    /// <summary>PreferredSize sets the rect to the preferred size of the layout group or Text on the same object; other modes leave it.</summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize,
        }

        [SerializeField]
        protected FitMode m_HorizontalFit;
        [SerializeField]
        protected FitMode m_VerticalFit;

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; SetDirty(); } }

        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; SetDirty(); } }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        private void SetDirty()
        {
            if (IsActive())
                LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }

        internal void Fit()
        {
            Vector2 size;
            var group = GetComponent<LayoutGroup>();
            var text = GetComponent<Text>();
            if (group != null && group.enabled)
                size = group.PreferredSize();
            else if (text != null && text.enabled)
                size = new Vector2(text.preferredWidth, text.preferredHeight);
            else
                return;
            var rt = (RectTransform)transform;
            if (m_HorizontalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            if (m_VerticalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }
    }

    /// <summary>Runs at the end of each frame: dirty layouts, then dirty graphics.</summary>
    internal static class CanvasUpdate
    {
        static CanvasUpdate()
        {
            // Unity runs its layout and graphic rebuild from Canvas.willRenderCanvases, just
            // before canvases render, rather than from an end-of-frame hook.
            EngineLoop.EndOfFrame += () =>
            {
                LayoutRebuilder.RebuildDirty();
                Graphic.RebuildDirty();
            };
        }

        internal static void Touch()
        {
        }
    }

    /// <summary>Layouts marked dirty are rebuilt at the end of the frame, before graphics; children before parents.</summary>
    public partial class LayoutRebuilder
    {
        private static readonly List<RectTransform> s_Dirty = new List<RectTransform>();

        private static bool IsController(Transform t)
        {
            var g = t.GetComponent<LayoutGroup>();
            var f = t.GetComponent<ContentSizeFitter>();
            return g != null && g.enabled || f != null && f.enabled;
        }

        /// <summary>Marks the topmost of the layout controllers chained above rect (rect itself or its parent must be one).</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            Transform root = rect;
            while (root.parent is RectTransform && IsController(root.parent))
                root = root.parent;
            if (!IsController(root))
                return;
            CanvasUpdate.Touch();
            if (!s_Dirty.Contains((RectTransform)root))
                s_Dirty.Add((RectTransform)root);
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy)
                return;
            // Here each child's subtree is laid out before its parent's group and fitter run;
            // Unity instead gathers layout input from children up, then sets layout from parents
            // down, horizontal axis first and vertical second.
            for (int i = 0; i < layoutRoot.childCount; i++)
            {
                var child = layoutRoot.GetChild(i) as RectTransform;
                if (child != null)
                    ForceRebuildLayoutImmediate(child);
            }
            var group = layoutRoot.GetComponent<LayoutGroup>();
            if (group != null && group.enabled)
                group.SetLayout();
            var fitter = layoutRoot.GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled)
                fitter.Fit();
        }

        internal static void RebuildDirty()
        {
            var dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (var rt in dirty)
            {
                if (rt != null)
                    ForceRebuildLayoutImmediate(rt);
            }
        }
    }
}
