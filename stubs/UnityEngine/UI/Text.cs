// Stand-in for UnityEngine.UI.Text with TextGenerator, TextGenerationSettings and TextAnchor.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public partial struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    /// <summary>
    /// Lays text out with a stand-in metric (no font files): a glyph is fontSize high and half as wide below U+0080,
    /// as wide above; lines break at '\n' only. As Unity's, it gives a quad per character (top-left, top-right,
    /// bottom-right, bottom-left, relative to the rect's pivot, in pixels times scaleFactor) plus a last empty quad.
    /// </summary>
    public sealed partial class TextGenerator
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public IList<UIVertex> verts
        {
            get { return m_Verts; }
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Verts.Clear();
            str = str ?? "";
            float s = settings.scaleFactor > 0 ? settings.scaleFactor : 1;
            float size = settings.fontSize * s;
            var ext = settings.generationExtents * s;
            var lines = str.Split('\n');
            int a = (int)settings.textAnchor;
            float xMin = -settings.pivot.x * ext.x, yMax = (1 - settings.pivot.y) * ext.y;
            float top = yMax - (ext.y - lines.Length * size) * (a / 3) * 0.5f;
            float x = 0, y = top;
            for (int l = 0; l < lines.Length; l++)
            {
                float width = 0;
                // Rich text tags such as <b> are measured and given quads like any other
                // characters, since this stub parses no markup; Unity's Text, with supportRichText
                // on by default, treats them as markup and gives them no width.
                foreach (var c in lines[l])
                    width += Advance(c, size);
                x = xMin + (ext.x - width) * (a % 3) * 0.5f;
                y = top - l * size;
                foreach (var c in lines[l])
                {
                    AddQuad(x, y, Advance(c, size), size, settings.color);
                    x += Advance(c, size);
                }
                if (l < lines.Length - 1)
                    AddQuad(x, y, 0, 0, settings.color);
            }
            AddQuad(x, y, 0, 0, settings.color);
            return true;
        }

        /// <summary>Widest line and total height, in pixels times scaleFactor.</summary>
        internal static Vector2 Measure(string str, TextGenerationSettings settings)
        {
            float size = settings.fontSize * (settings.scaleFactor > 0 ? settings.scaleFactor : 1), width = 0;
            var lines = (str ?? "").Split('\n');
            foreach (var line in lines)
            {
                float w = 0;
                foreach (var c in line)
                    w += Advance(c, size);
                width = Mathf.Max(width, w);
            }
            return new Vector2(width, lines.Length * size);
        }

        private static float Advance(char c, float size)
        {
            return c < 0x80 ? size * 0.5f : size;
        }

        private void AddQuad(float x, float y, float w, float h, Color32 color)
        {
            var v = UIVertex.simpleVert;
            v.color = color;
            v.position = new Vector3(x, y);
            v.uv0 = new Vector2(0, 1);
            m_Verts.Add(v);
            v.position = new Vector3(x + w, y);
            v.uv0 = new Vector2(1, 1);
            m_Verts.Add(v);
            v.position = new Vector3(x + w, y - h);
            v.uv0 = new Vector2(1, 0);
            m_Verts.Add(v);
            v.position = new Vector3(x, y - h);
            v.uv0 = new Vector2(0, 0);
            m_Verts.Add(v);
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField]
        private Font m_Font;
        [SerializeField]
        private int m_FontSize = 14;
        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField]
        protected string m_Text = "";

        private TextGenerator m_TextCache;
        private readonly UIVertex[] m_TempVerts = new UIVertex[4];
        protected bool m_DisableFontTextureRebuiltCallback;

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                    return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                    return;
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                if (m_Alignment == value)
                    return;
                m_Alignment = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>As for Unity's dynamic fonts: the canvas's scale factor, 1 without a canvas.</summary>
        public float pixelsPerUnit
        {
            get { var c = canvas; return c != null ? c.scaleFactor : 1f; }
        }

        public virtual float preferredWidth
        {
            get { return TextGenerator.Measure(m_Text, GetGenerationSettings(Vector2.zero)).x / pixelsPerUnit; }
        }

        public virtual float preferredHeight
        {
            get { return TextGenerator.Measure(m_Text, GetGenerationSettings(Vector2.zero)).y / pixelsPerUnit; }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = m_Font,
                color = color,
                fontSize = m_FontSize,
                scaleFactor = pixelsPerUnit,
                textAnchor = m_Alignment,
                generationExtents = extents,
                pivot = rectTransform.pivot,
            };
        }

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int a = (int)anchor;
            return new Vector2((a % 3) * 0.5f, 1 - (a / 3) * 0.5f);
        }

        /// <summary>As Unity's: the generator's quads (without the last one) scaled back to units.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null)
                return;
            m_DisableFontTextureRebuiltCallback = true;
            cachedTextGenerator.Populate(text, GetGenerationSettings(rectTransform.rect.size));
            var verts = cachedTextGenerator.verts;
            float unitsPerPixel = 1 / pixelsPerUnit;
            toFill.Clear();
            // Unity's Text also offsets every vertex so that the first one lands on a pixel when
            // the canvas is pixel perfect; this stub adds no such offset.
            for (int i = 0; i < verts.Count - 4; i++)
            {
                m_TempVerts[i & 3] = verts[i];
                m_TempVerts[i & 3].position *= unitsPerPixel;
                if ((i & 3) == 3)
                    toFill.AddUIVertexQuad(m_TempVerts);
            }
            m_DisableFontTextureRebuiltCallback = false;
        }
    }
}
