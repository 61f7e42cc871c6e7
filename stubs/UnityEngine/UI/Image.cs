// Stand-in for UnityEngine.UI.Image and RawImage: sprite/texture, type, fill amount, native size, a quad mesh.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled,
        }

        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Type m_Type = Type.Simple;
        [SerializeField]
        private float m_FillAmount = 1f;
        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>Shown instead of sprite while set (Selectable's sprite swap sets it).</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set
            {
                if (m_OverrideSprite == value)
                    return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                    return;
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                value = Mathf.Clamp01(value);
                if (m_FillAmount == value)
                    return;
                m_FillAmount = value;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            get
            {
                var s = overrideSprite;
                if (s != null)
                    return s.texture;
                return material != null && material.mainTexture != null ? material.mainTexture : s_WhiteTexture;
            }
        }

        /// <summary>The rect takes the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null)
                return;
            var rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            // Uses the sprite rect as is; Unity divides it by the sprite's pixels per unit over
            // the canvas's reference pixels per unit, which equals this only when the two are the
            // same.
            rt.sizeDelta = s.m_rect.size;
            SetAllDirty();
        }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            // Always true here; Unity's Image tests the sprite's alpha at the point when
            // alphaHitTestMinimumThreshold is above zero, a setting this stub lacks.
            return true;
        }

        /// <summary>One quad over the rect with the sprite's outer UVs; borders, tiling and radial fill are not modelled, a Filled image with fillAmount 0 is empty.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var s = overrideSprite;
            if (s == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }
            vh.Clear();
            if (m_Type == Type.Filled && m_FillAmount <= 0)
                return;
            vh.AddQuad(GetPixelAdjustedRect(), color, Sprites.DataUtility.GetOuterUV(s));
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null)
                    return m_Texture;
                return material != null && material.mainTexture != null ? material.mainTexture : s_WhiteTexture;
            }
        }
    }
}
