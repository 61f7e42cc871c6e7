/*
 * A UI graphic that draws a list of sprite quads as one mesh inside a Canvas, using the texture of
 * the first block's sprite. SetMeshInfo stores the list and builds vertex and UV arrays from it,
 * and Update rebuilds them whenever the transform's world position, rotation or lossy scale
 * changes. The arrays are cached by CacheMeshData. OnPopulateMesh, which the UI system calls after
 * the graphic is marked dirty, turns each group of four vertices into two triangles tinted with
 * the graphic's color.
 */
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.Sprites;
using System.Collections.Generic;
using System.Linq;


namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Model Render", 12)]
    public class ModelRender : MaskableGraphic
    {
        private Transform m_CacheTran;        

        /// <summary>
        /// The transform is fetched once and cached for the comparisons Update makes every frame.
        /// </summary>
        private Transform CacheTran
        {
            get
            {
                if(m_CacheTran == null)
                {
                    m_CacheTran = this.transform;
                }
                return m_CacheTran;
            }
        }

        protected ModelRender()
        {
            // With legacy generation off, the UI system calls the VertexHelper overload of
            // OnPopulateMesh.
            useLegacyMeshGeneration = false;
        }

        Vector3 m_LastPosition = Vector3.zero;
        Quaternion m_LastRotation = Quaternion.identity;
        Vector3 m_LastScale = Vector3.one;
        /// <summary>
        /// The snapshot taken here means the first Update rebuilds only if the transform has moved
        /// since Start.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            m_LastPosition = CacheTran.position;
            m_LastRotation = CacheTran.rotation;
            m_LastScale = CacheTran.lossyScale;
        }

        private void Update()
        {
            if (m_LastPosition != CacheTran.position || m_LastRotation != CacheTran.rotation || m_LastScale != CacheTran.lossyScale)
            {
                UpdateMesh();

                m_LastPosition = CacheTran.position;
                m_LastRotation = CacheTran.rotation;
                m_LastScale = CacheTran.lossyScale;
            }
        }

        private LinkedList<BlockUnitInfo> m_BlockInfoList = null;
        /// <summary>
        /// The list is kept by reference, so the caller's later edits are picked up on the next
        /// rebuild, whether that comes from a transform change or another SetMeshInfo call.
        /// </summary>
        public void SetMeshInfo(LinkedList<BlockUnitInfo> blockInfoList)
        {
            m_BlockInfoList = blockInfoList;
            UpdateMesh();
        }


        void UpdateMesh()
        {
            // A null or empty list leaves the previously cached mesh unchanged.
            if(m_BlockInfoList == null || m_BlockInfoList.Count == 0)
            {
                return;
            }

            List<Vector3> verticeList = new List<Vector3>();
            List<Vector2> uvList = new List<Vector2>();
            foreach(var blockInfo in m_BlockInfoList)
            {
                UpdateMeshData(blockInfo.sprite, blockInfo.position, blockInfo.scale, ref verticeList, ref uvList);
            }
            // All quads are drawn with the first block's sprite texture, and every block's UVs are
            // applied to that texture.
            texture = m_BlockInfoList.First.Value.sprite.texture;

            CacheMeshData(verticeList.ToArray(), uvList.ToArray());
        }

        public void UpdateMeshData(Sprite sprite, Vector3 position, Vector3 scale, ref List<Vector3> verticeList, ref List<Vector2> uvList)
        {
            try
            {
                // Outer UV is (xMin, yMin, xMax, yMax), so uv0..uv3 follow the same corner order
                // as the vertices. Read first, so a block without a sprite adds no vertices either.
                Vector4 uv = DataUtility.GetOuterUV(sprite);

                // The quad is scale.x by scale.y and centred on position. For example, scale (2,1)
                // at (5,0) spans x 4 to 6 and y -0.5 to 0.5.
                float halfScaleW = scale.x / 2f;
                float halfScaleH = scale.y / 2f;

                Vector3 leftBottom = new Vector3(-halfScaleW, -halfScaleH);
                Vector3 leftTop = new Vector3(-halfScaleW, halfScaleH);
                Vector3 rightTop = new Vector3(halfScaleW, halfScaleH);
                Vector3 rightBottom = new Vector3(halfScaleW, -halfScaleH);

                leftBottom += position;
                leftTop += position;
                rightTop += position;
                rightBottom += position;

                verticeList.Add(leftBottom);
                verticeList.Add(leftTop);
                verticeList.Add(rightTop);
                verticeList.Add(rightBottom);

                Vector2 uv0 = new Vector2(uv.x, uv.y);
                Vector2 uv1 = new Vector2(uv.x, uv.w);
                Vector2 uv2 = new Vector2(uv.z, uv.w);
                Vector2 uv3 = new Vector2(uv.z, uv.y);

                uvList.Add(uv0);
                uvList.Add(uv1);
                uvList.Add(uv2);
                uvList.Add(uv3);
            }
            catch (System.Exception e)
            {
                // The exception is logged rather than rethrown, so the loop in UpdateMesh goes on
                // with the next block.
                Debug.LogException(e);
            }
        }

        [FormerlySerializedAs("m_Tex")]
        [SerializeField]
        private Texture m_Texture;
        /// <summary>
        /// When no texture is set, this falls back to the material's texture and then to
        /// s_WhiteTexture.
        /// </summary>
        public override Texture mainTexture
        {
            get
            {
                if(m_Texture == null)
                {
                    if (material != null && material.mainTexture != null)
                    {
                        return material.mainTexture;
                    }
                    return s_WhiteTexture;
                }
                return m_Texture;
            }
        }

        public Texture texture
        {
            get
            {
                return m_Texture;
            }
            set
            {
                // Setting the same texture does nothing. A different one marks vertices and
                // material dirty so the canvas redraws.
                if (m_Texture == value)
                    return;

                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        /// <summary>
        /// Does nothing, because the quads' sizes come only from each block's scale.
        /// </summary>
        public override void SetNativeSize()
        {
        }

        Vector3[] m_Vertices;
        Vector2[] m_UVs;

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            // Nothing is drawn until CacheMeshData has stored non-empty arrays. Vertices and UVs
            // are read in step, four at a time.
            if (mainTexture != null && m_Vertices != null && m_Vertices.Length > 0 && m_UVs != null && m_UVs.Length > 0)
            {
                var color32 = color;
                for (int i = 0; i < m_Vertices.Length; i += 4)
                {
                    int startIndex = vh.currentVertCount;
                    vh.AddVert(m_Vertices[i], color32, m_UVs[i]);                    
                    
                    vh.AddVert(m_Vertices[i + 1], color32, m_UVs[i + 1]);

                    vh.AddVert(m_Vertices[i + 2], color32, m_UVs[i + 2]);

                    vh.AddVert(m_Vertices[i + 3], color32, m_UVs[i + 3]);

                    // Two triangles per quad, (0,1,2) and (2,3,0) relative to startIndex, which
                    // matches the corner order UpdateMeshData writes.
                    vh.AddTriangle(startIndex, startIndex + 1, startIndex + 2);
                    vh.AddTriangle(startIndex + 2, startIndex + 3, startIndex);
                }
            }
        }

        /// <summary>
        /// Stores the arrays for OnPopulateMesh and marks the graphic dirty; the UI system answers
        /// by regenerating the mesh.
        /// </summary>
        protected void CacheMeshData(Vector3[] vertices, Vector2[] uvs)
        {            
            m_Vertices = vertices;
            m_UVs = uvs;

            SetVerticesDirty();
            SetMaterialDirty();
        }
    }
}
