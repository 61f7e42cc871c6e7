// Stand-in for UnityEngine.UI.VertexHelper and UIVertex: the vertex and index lists a graphic fills.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = new Vector3(0, 0, -1), tangent = new Vector4(1, 0, 0, -1) };
    }
}

namespace UnityEngine.UI
{
    public partial class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Verts[i] = vertex;
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            AddVert(v);
        }

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Four vertices, triangles (0,1,2) and (2,3,0).</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++)
                AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        /// <summary>Corners bottom-left, top-left, top-right, bottom-right of r; uv = (xMin, yMin, xMax, yMax).</summary>
        internal void AddQuad(Rect r, Color32 c, Vector4 uv)
        {
            int start = currentVertCount;
            AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.x, uv.y));
            AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.x, uv.w));
            AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.z, uv.w));
            AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.z, uv.y));
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_Indices)
                stream.Add(m_Verts[i]);
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            var pos = new Vector3[m_Verts.Count];
            var nrm = new Vector3[m_Verts.Count];
            var uv = new Vector2[m_Verts.Count];
            var col = new Color[m_Verts.Count];
            for (int i = 0; i < m_Verts.Count; i++)
            {
                var v = m_Verts[i];
                pos[i] = v.position;
                nrm[i] = v.normal;
                uv[i] = v.uv0;
                col[i] = new Color(v.color.r / 255f, v.color.g / 255f, v.color.b / 255f, v.color.a / 255f);
            }
            // Unity's FillMesh throws at 65000 vertices or more and also copies uv1 and tangents
            // into the mesh; this stub has no vertex limit and writes only positions, normals, uv0
            // and colors.
            mesh.vertices = pos;
            mesh.normals = nrm;
            mesh.uv = uv;
            mesh.colors = col;
            mesh.triangles = m_Indices.ToArray();
        }
    }
}
