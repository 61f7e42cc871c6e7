// Stand-in for UnityEngine's renderers and mesh filter: they keep the material, mesh and order the code sets.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField]
        private Material m_material;
        private bool m_ownMaterial;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_material; }
            set { m_material = value; m_ownMaterial = false; }
        }

        /// <summary>Reading gives the renderer its own copy of the material, made once, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_material != null && !m_ownMaterial)
                {
                    m_material = Instantiate(m_material);
                    m_ownMaterial = true;
                }
                return m_material;
            }
            set { sharedMaterial = value; }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public sealed partial class MeshFilter : Component
    {
        private Mesh m_mesh;
        private bool m_ownMesh;

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; m_ownMesh = false; }
        }

        /// <summary>The filter's own mesh: a copy of the shared one, or a new empty mesh, made on first read.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_mesh == null || !m_ownMesh)
                {
                    m_mesh = m_mesh == null ? new Mesh() : Instantiate(m_mesh);
                    m_ownMesh = true;
                }
                return m_mesh;
            }
            set { m_mesh = value; m_ownMesh = value != null; }
        }
    }
}
