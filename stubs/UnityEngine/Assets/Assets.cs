// Stand-in for Unity's asset types (placeholders that keep what the code sets): TextAsset, Texture, Sprite, Material, Shader, Mesh...
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public byte[] bytes
        {
            get { return (byte[])m_bytes.Clone(); }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public partial class Texture : Object
    {
        internal int m_width, m_height;

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }

        public float mipMapBias { get; set; }
    }

    /// <summary>Blank: only its size is kept.</summary>
    public partial class Texture2D : Texture
    {
        internal Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
        }
    }

    public sealed partial class Sprite : Object
    {
        internal Rect m_rect;

        public Texture2D texture { get; private set; }

        public Rect rect
        {
            get { return m_rect; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored in this stub, unlike Unity, where it sets the sprite's
            // pivot; only the texture and rectangle are kept.
            return new Sprite { texture = texture, m_rect = rect };
        }
    }

    public sealed partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        /// <summary>Every shader name exists: one Shader object per name.</summary>
        public static Shader Find(string name)
        {
            lock (s_shaders)
            {
                Shader s;
                // An unknown name makes a new Shader here, unlike Unity's Shader.Find, which
                // returns null when no shader of that name is found.
                if (!s_shaders.TryGetValue(name, out s))
                    s_shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    /// <summary>Properties kept in a dictionary; _Color and _MainTex exist from the start, as in Unity's default shaders.</summary>
    public partial class Material : Object
    {
        private Dictionary<string, object> m_props = new Dictionary<string, object> { { "_Color", new Color(1, 1, 1, 1) }, { "_MainTex", null } };

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of source: its shader, name and every property.</summary>
        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            m_props = new Dictionary<string, object>(source.m_props);
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);

        public Vector2 mainTextureOffset { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string propertyName)
        {
            return m_props.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value)
        {
            m_props[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            object v;
            return m_props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0;
        }

        public void SetColor(string propertyName, Color value)
        {
            m_props[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            object v;
            return m_props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : new Color(0, 0, 0, 0);
        }

        public void SetTexture(string propertyName, Texture value)
        {
            m_props[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            object v;
            return m_props.TryGetValue(propertyName, out v) ? v as Texture : null;
        }

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.m_props = new Dictionary<string, object>(m_props);
            return copy;
        }
    }

    public sealed partial class Font : Object
    {
    }

    public sealed partial class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public partial class RuntimeAnimatorController : Object
    {
        internal readonly System.Collections.Generic.Dictionary<string, AnimationClip> m_states = new System.Collections.Generic.Dictionary<string, AnimationClip>();
    }

    /// <summary>Keeps the arrays the code computes; getters and setters copy, as Unity's do.</summary>
    public sealed partial class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
        private Vector2[] m_uv = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }

        public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }

        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }

        public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }

        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }

        public int vertexCount
        {
            get { return m_vertices.Length; }
        }

        /// <summary>
        /// This stub leaves the body empty; in Unity this call marks the mesh as one that will be
        /// updated often, which changes only how it is stored for rendering.
        /// </summary>
        public void MarkDynamic()
        {
        }

        public void Clear()
        {
            m_vertices = m_normals = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
        }
    }
}

namespace UnityEngine.Sprites
{
    public static partial class DataUtility
    {
        /// <summary>The sprite's rectangle in its texture as (xMin, yMin, xMax, yMax) UVs.</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var t = sprite.texture;
            var r = sprite.m_rect;
            float w = t != null && t.width > 0 ? t.width : 1, h = t != null && t.height > 0 ? t.height : 1;
            return new Vector4(r.x / w, r.y / h, (r.x + r.width) / w, (r.y + r.height) / h);
        }
    }
}
