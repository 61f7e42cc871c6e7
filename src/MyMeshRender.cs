/*
 * Builds one dynamic mesh of textured quads from a linked list of blocks and sets the material and
 * depth of the object that holds it. SetMeshInfo keeps vertex, UV, normal and index buffers across
 * calls, grows them when more blocks arrive, fills four corners per block through UpdateMeshData,
 * then writes two triangles per quad and hands the arrays to the mesh. The texture is taken from
 * the first block's sprite while still unset and is then reused by the material choice in
 * SetMeshInfo and in UpdateAccelerationMaterial. With acceleration on, a material cached here is
 * used; otherwise one comes from MaterialManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;


public class MyMeshRender : MonoBehaviour
{
    #region componet
    private MeshRenderer m_Render;
    /// <summary>
    /// Fetched on first use and cached; the component is added if the object lacks one, so callers
    /// never see null.
    /// </summary>
    MeshRenderer Render
    {
        get
        {
            if (m_Render == null)
            {
                m_Render = gameObject.GetComponent<MeshRenderer>();
                if (m_Render == null)
                {
                    m_Render = gameObject.AddComponent<MeshRenderer>();
                }
            }
            return m_Render;
        }
    }


    private MeshFilter m_Filter;

    /// <summary>
    /// Same lazy fetch-or-add as Render.
    /// </summary>
    MeshFilter Filter
    {
        get
        {
            if (m_Filter == null)
            {
                m_Filter = gameObject.GetComponent<MeshFilter>();
                if (m_Filter == null)
                {
                    m_Filter = gameObject.AddComponent<MeshFilter>();
                }
            }
            return m_Filter;
        }
    }

    #endregion

    private Texture m_Texture;
    private Material m_Material;
    /// <summary>
    /// Capacity in quads of the buffers below; they hold this many times four vertices and six
    /// indices.
    /// </summary>
    private int m_MaxQuadCount;
    /// <summary>
    /// Quads written by the previous SetMeshInfo call, used to blank quads that are no longer
    /// drawn.
    /// </summary>
    private int m_LastQuadCount;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Buffers shared across calls and handed whole to the mesh, so their length, not the block
    /// count, sets the mesh size.
    /// </summary>
    private Vector3[] m_VerticeList;
    private Vector2[] m_UVList;
    private int[] m_TrianglesList;
    private Vector3[] m_NormalsList;

    public void SetMeshInfo(LinkedList<BlockUnitInfo> blockInfoList, bool canAcceleration, float posZOffset = 0)
    {
        if (null == blockInfoList || blockInfoList.Count == 0)
        {
            return;
        }

        int blockCount = blockInfoList.Count;
        // Buffers are only replaced when too small, never shrunk; a single block allocates exactly
        // 4 vertices and 6 indices, while larger counts are scaled by the configured growth rate.
        if (blockCount > m_MaxQuadCount)
        {
            int count = blockCount;
            if (count > 1)
            {
                count = Mathf.FloorToInt(blockCount * SystemConfig.MyMeshRenderMeshGrowthRate);
            }

            m_VerticeList = new Vector3[count * 4];
            m_UVList = new Vector2[count * 4];
            m_TrianglesList = new int[count * 6];
            m_NormalsList = new Vector3[count * 4];

            m_MaxQuadCount = count;
        }

        int indexOfVerts = 0;
        int indexOfUV = 0;

        var curNode = blockInfoList.First;
        while (null != curNode)
        {
            UpdateMeshData(curNode.Value, ref m_VerticeList, ref indexOfVerts, ref m_UVList, ref indexOfUV, ref m_NormalsList);
            curNode = curNode.Next;
        }

        // This counts vertices, not quads: four per block written, so 3 blocks give 12.
        int vertexCount = indexOfVerts;
        int indexOfTriangles = 0;
        // Each quad becomes triangles v0-v1-v2 and v2-v3-v0; for the second quad that writes 4, 5,
        // 6, 6, 7, 4.
        for (int i = 0; i < vertexCount; i += 4)
        {
            m_TrianglesList[indexOfTriangles++] = i;
            m_TrianglesList[indexOfTriangles++] = i + 1;
            m_TrianglesList[indexOfTriangles++] = i + 2;
            m_TrianglesList[indexOfTriangles++] = i + 2;
            m_TrianglesList[indexOfTriangles++] = i + 3;
            m_TrianglesList[indexOfTriangles++] = i;
        }

        // When this call writes fewer blocks than the last one, the leftover quads are collapsed into
        // zero-area triangles at vertex 0 with zeroed corners, so they draw nothing. Slots past
        // the last count are still zero from allocation.
        if (m_LastQuadCount * 4 > vertexCount)
        {
            int boundary = m_LastQuadCount * 4;

            for (int i = vertexCount; i < boundary; i += 4)
            {
                m_TrianglesList[indexOfTriangles++] = 0;
                m_TrianglesList[indexOfTriangles++] = 0;
                m_TrianglesList[indexOfTriangles++] = 0;
                m_TrianglesList[indexOfTriangles++] = 0;
                m_TrianglesList[indexOfTriangles++] = 0;
                m_TrianglesList[indexOfTriangles++] = 0;

                m_VerticeList[i] = Vector3.zero;
                m_VerticeList[i + 1] = Vector3.zero;
                m_VerticeList[i + 2] = Vector3.zero;
                m_VerticeList[i + 3] = Vector3.zero;

                m_NormalsList[i] = Vector3.zero;
                m_NormalsList[i + 1] = Vector3.zero;
                m_NormalsList[i + 2] = Vector3.zero;
                m_NormalsList[i + 3] = Vector3.zero;
            }
        }

        // For 3 blocks written, 12 vertices gives 3 here, which the next call compares against.
        m_LastQuadCount = vertexCount / 4;

        // A new mesh is marked dynamic because its buffers are rewritten on every call.
        if (Filter.mesh == null)
        {
            Filter.mesh = new Mesh();
            Filter.mesh.MarkDynamic();
        }

        Mesh mesh = Filter.mesh;
        // Clearing first lets the vertex array be assigned even when the old triangles point past
        // it; vertices must also be set before triangles, which must index existing vertices.
        mesh.Clear();

        mesh.vertices = m_VerticeList;
        mesh.uv = m_UVList;
        mesh.triangles = m_TrianglesList;
        mesh.normals = m_NormalsList;

        // Set only once, from the first block's sprite, so later blocks with other textures still
        // use this one.
        if (null == m_Texture)
        {
            m_Texture = blockInfoList.First.Value.sprite.texture;
        }

        Material mat = null;
        if (canAcceleration)
        {
            mat = GetMaterial(m_Texture);
            Render.material = mat;
            Render.material.SetFloat("_ShowOutline", 1);
        }
        else
        {
            mat = MaterialManager.GetMaterial(m_Texture);
            Render.material = mat;
        }

        if (mat == null)
        {
            Debug.LogErrorFormat("MyMeshRender.SetMeshInfo: mat is null, canAcceleration:{0}", canAcceleration);
        }

        // Only z changes: depth comes from the chosen material plus the caller's offset, keeping x
        // and y.
        var tpos = transform.localPosition;
        tpos.z = MaterialManager.GetPositionZ(mat) + posZOffset;
        transform.localPosition = tpos;
    }

    /// <summary>
    /// Writes one block's quad at the current indices and advances indexVert and indexUV by four
    /// each, so they stay in step.
    /// </summary>
    public void UpdateMeshData(BlockUnitInfo unit, ref Vector3[] verticeList, ref int indexVert, ref Vector2[] uvList, ref int indexUV, ref Vector3[] normalList)
    {
        try
        {
            // The outer UV is the sprite's rectangle inside its atlas texture, as min x, min y,
            // max x, max y. Read first, so a block without a sprite writes nothing at all.
            Vector4 outerVector4 = DataUtility.GetOuterUV(unit.sprite);

            // Scale is the full size, halved to reach corners; scale (2,1) at position (5,3,0)
            // gives corners (4,2.5), (4,3.5), (6,3.5), (6,2.5) in the order bottom-left, top-left,
            // top-right, bottom-right.
            float scaleX = unit.scale.x / 2;
            float scaleY = unit.scale.y / 2;

            Vector3 v0 = new Vector3(-scaleX, -scaleY);
            Vector3 v1 = new Vector3(-scaleX, scaleY);
            Vector3 v2 = new Vector3(scaleX, scaleY);
            Vector3 v3 = new Vector3(scaleX, -scaleY);

            v0 = v0 + unit.position;
            v1 = v1 + unit.position;
            v2 = v2 + unit.position;
            v3 = v3 + unit.position;

            // Normals point diagonally away from the quad's centre in the xy plane, in the same
            // corner order as the vertices, and are not unit length.
            int indexOfNormal = indexVert;
            normalList[indexOfNormal++] = new Vector3(-1.0f, -1.0f, 0.0f);
            normalList[indexOfNormal++] = new Vector3(-1.0f, 1.0f, 0.0f);
            normalList[indexOfNormal++] = new Vector3(1.0f, 1.0f, 0.0f);
            normalList[indexOfNormal++] = new Vector3(1.0f, -1.0f, 0.0f);

            verticeList[indexVert++] = v0;
            verticeList[indexVert++] = v1;
            verticeList[indexVert++] = v2;
            verticeList[indexVert++] = v3;

            // Each corner takes the matching edge of the sprite rectangle, so the sprite fills the
            // quad upright.
            Vector2 uv0 = new Vector2(outerVector4.x, outerVector4.y);
            Vector2 uv1 = new Vector2(outerVector4.x, outerVector4.w);
            Vector2 uv2 = new Vector2(outerVector4.z, outerVector4.w);
            Vector2 uv3 = new Vector2(outerVector4.z, outerVector4.y);

            uvList[indexUV++] = uv0;
            uvList[indexUV++] = uv1;
            uvList[indexUV++] = uv2;
            uvList[indexUV++] = uv3;
        }
        catch (System.Exception ex)
        {
            // A failing unit is logged and skipped.
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Repeats the material choice at the end of SetMeshInfo without moving z; it depends on
    /// m_Texture set by an earlier SetMeshInfo call.
    /// </summary>
    public void UpdateAccelerationMaterial(bool canAcceleration)
    {
        Material mat = null;
        if (canAcceleration)
        {
            mat = GetMaterial(m_Texture);
            Render.material = mat;
            Render.material.SetFloat("_ShowOutline", 1);
        }
        else
        {
            mat = MaterialManager.GetMaterial(m_Texture);
            Render.material = mat;
        }

        if (mat == null)
        {
            Debug.LogErrorFormat("MyMeshRender.UpdateAccelerationMaterial: mat is null, canAcceleration:{0}, m_Texture:{1}", canAcceleration, m_Texture == null ? "null" : "not null");
        }
    }

    /// <summary>
    /// Once created, the cached material is returned whatever texture is passed; a null texture
    /// returns null without caching, so a later call with a texture can still create one.
    /// </summary>
    private Material GetMaterial(Texture texture)
    {
        if (m_Material != null)
        {
            return m_Material;
        }

        if (null == texture)
        {
            return null;
        }

        var shader = Shader.Find("Sprites/Player");
        var material = new Material(shader);
        material.mainTexture = texture;

        m_Material = material;
        return material;
    }
}
