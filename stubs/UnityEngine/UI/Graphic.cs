// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material chain, dirty flags, mesh rebuilt at the end of a frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract partial class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture = new Texture2D(4, 4) { name = "UnityWhite" };
        private static readonly List<Graphic> s_Dirty = new List<Graphic>();
        private static readonly List<Graphic> s_Enabled = new List<Graphic>();

        [SerializeField]
        protected Material m_Material;
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;

        private bool m_VertsDirty;
        private bool m_MaterialDirty;
        private Rect m_LastRect;

        protected bool useLegacyMeshGeneration { get; set; }

        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>The material passed through every IMaterialModifier on this object, in component order.</summary>
        public virtual Material materialForRendering
        {
            get
            {
                var current = material;
                foreach (var m in GetComponents<IMaterialModifier>())
                    current = m.GetModifiedMaterial(current);
                return current;
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (IsActive())
                LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            Register();
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
            Register();
        }

        private void Register()
        {
            CanvasUpdate.Touch();
            if (IsActive() && !s_Dirty.Contains(this))
                s_Dirty.Add(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Enabled.Add(this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            canvasRenderer?.Clear();
            base.OnDisable();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                SetLayoutDirty();
                SetVerticesDirty();
            }
        }

        /// <summary>Graphics whose rect changed since their last mesh get OnRectTransformDimensionsChange first, as Unity sends it.</summary>
        internal static void RebuildDirty()
        {
            foreach (var g in s_Enabled.ToArray())
            {
                if (g != null && g.rectTransform != null && g.rectTransform.rect != g.m_LastRect)
                    g.OnRectTransformDimensionsChange();
            }
            var dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (var g in dirty)
            {
                if (g != null && g.IsActive())
                    g.Rebuild();
            }
        }

        /// <summary>As CanvasUpdate.PreRender: the mesh into the CanvasRenderer (read it with canvasRenderer.GetMesh()), then the material.</summary>
        public virtual void Rebuild()
        {
            var cr = canvasRenderer;
            if (cr == null)
                return;
            if (m_VertsDirty)
            {
                m_VertsDirty = false;
                m_LastRect = rectTransform.rect;
                var vh = new VertexHelper();
                OnPopulateMesh(vh);
                foreach (var m in GetComponents<IMeshModifier>())
                    m.ModifyMesh(vh);
                var mesh = new Mesh();
                vh.FillMesh(mesh);
                cr.SetMesh(mesh);
            }
            if (m_MaterialDirty)
            {
                m_MaterialDirty = false;
                cr.SetMaterial(materialForRendering, mainTexture);
            }
        }

        /// <summary>A quad over the rect in the graphic's colour, UVs 0..1.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            vh.Clear();
            vh.AddQuad(r, color, new Vector4(0, 0, 1, 1));
        }

        public virtual void SetNativeSize()
        {
        }

        /// <summary>Pixel-perfect canvases are not modelled, so nothing is snapped.</summary>
        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        /// <summary>
        /// Returns the point unchanged; Unity snaps it to the pixel grid when the canvas is pixel
        /// perfect.
        /// </summary>
        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            return point;
        }

        /// <summary>Whether a screen point (= world point for the UI) hits this graphic: inside the rect and every ICanvasRaycastFilter on it or its parents agrees.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            // The rect test is done here; in Unity it is GraphicRaycaster that tests the rect, and
            // Graphic.Raycast checks only the filters.
            if (!IsActive() || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera))
                return false;
            // The walk goes all the way to the root; Unity's Graphic.Raycast stops climbing after
            // a Canvas with overrideSorting and gives CanvasGroup its blocksRaycasts check,
            // neither of which this stub does.
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var f in t.GetComponents<ICanvasRaycastFilter>())
                {
                    var b = f as Behaviour;
                    if ((b == null || b.enabled) && !f.IsRaycastLocationValid(sp, eventCamera))
                        return false;
                }
            }
            return true;
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
