// Stand-in for UnityEngine.CanvasRenderer: keeps what the graphic hands it (mesh, material, texture, colour, alpha).
namespace UnityEngine
{
    public sealed partial class CanvasRenderer : Component
    {
        private Mesh m_Mesh;
        private Material m_Material;
        private Color m_Color = Color.white;

        internal Texture texture;

        public void SetMesh(Mesh mesh)
        {
            m_Mesh = mesh;
        }

        /// <summary>The last mesh a rebuild of the graphic filled (null until the first rebuild, after Clear).</summary>
        public Mesh GetMesh()
        {
            return m_Mesh;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            m_Material = material;
            this.texture = texture;
        }

        public Material GetMaterial()
        {
            return m_Material;
        }

        public void Clear()
        {
            m_Mesh = null;
        }

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }
    }
}
