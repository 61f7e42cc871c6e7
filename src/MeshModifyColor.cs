/*
 * Paints every vertex of this object's mesh with m_Color, either once in Start or every frame when
 * m_IsUpdateColorEveryFrame is set. Start takes the mesh from the MeshFilter and keeps its vertex
 * colour array, or makes a new one sized to the vertex count. UpdateColor fills that array and
 * writes it back.
 */
using UnityEngine;

/// <summary>
/// 修改Mesh颜色值
/// </summary>
public class MeshModifyColor : MonoBehaviour
{
    public bool m_IsUpdateColorEveryFrame;  //是否每帧更新
    public Color m_Color = Color.white;

    Mesh m_Mesh;
    Color[] m_ColorList;
    
	// Use this for initialization
	void Start ()
	{
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this object its own mesh instance, so the colours do not reach
        // other users of the shared mesh.
        if (meshFilter != null)
            m_Mesh = meshFilter.mesh;
        
        if (m_Mesh != null)
        {
            //获取顶点色，如果没有就新建
            m_ColorList = m_Mesh.colors;
            if (m_ColorList==null || m_ColorList.Length == 0)
            {
               m_ColorList = new Color[m_Mesh.vertexCount];
            }
        }

        if(!m_IsUpdateColorEveryFrame)
         UpdateColor();
    }
	
	// Update is called once per frame
	void Update ()
	{
        if( m_IsUpdateColorEveryFrame)
            UpdateColor();
       }

    //更新顶点色
    void UpdateColor()
    {
        if (m_Mesh != null)
        {
            for (int index = 0; index < m_ColorList.Length; index++ )
            {
                m_ColorList[index] = m_Color;
            }
            // Assigning the array back is what updates the mesh, because mesh.colors hands out a
            // copy.
            m_Mesh.colors = m_ColorList;
        }

    }
}
