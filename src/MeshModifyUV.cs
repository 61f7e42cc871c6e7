/*
 * Remaps a mesh's UVs into the rectangle a sprite occupies on its texture, so a mesh laid out for
 * the whole texture shows only that sprite. On each enable, ModifyUV reads the sprite's outer UV
 * rectangle and fetches the mesh once. In play mode it uses the instanced mesh, and in the editor
 * an unsaved copy of the shared mesh. The first UVs seen are kept as the source for every later
 * remap.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.Sprites;

public class MeshModifyUV : MonoBehaviour
{
    public Sprite m_Sprite;

    Sprite m_LastSprite;
    Mesh m_Mesh;
    Mesh m_OriginalMesh;
    Vector2[] m_OriginalUVs;


    // Use this for initialization
    void Awake ()
	{
	
	}
	
	void Start ()
	{
	
	}

    void Update()
    {
    }

    void OnEnable()
    {
        Reset();
        ModifyUV();
    }

    void OnDisable()
    {

    }

    void ModifyUV()
    {
        if (m_Sprite == null)
            return;
        m_LastSprite = m_Sprite;
        //获取该图集区域在atlas上的uv位置
        Vector4 uvRect = DataUtility.GetOuterUV(m_Sprite);

        //计算该图片的长和宽所占的比例
        float uvRectLong = uvRect.z - uvRect.x;
        float uvRectHeight = uvRect.w - uvRect.y;

        MeshFilter meshFilter = GetComponent<MeshFilter>();
        // The mesh is fetched only once, so later enables reuse the same mesh and remap it.
        if( meshFilter != null && m_Mesh == null)
        {
            if (Application.isPlaying)
            {
                m_OriginalMesh = meshFilter.mesh;
                m_Mesh = meshFilter.mesh;
            }
            else
            {
                if (meshFilter.sharedMesh == null)
                    return;
                m_OriginalMesh = meshFilter.sharedMesh;
                // Editing a copy keeps the shared asset's UVs intact, and the hide flags keep the
                // copy out of saved scenes and builds.
                m_Mesh = Instantiate(meshFilter.sharedMesh);
                m_Mesh.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                meshFilter.mesh = m_Mesh;
            }
        }
        if (m_Mesh != null)
        {
            // The cached originals stop a second remap from shrinking already-remapped UVs, and a
            // length mismatch means the mesh's vertices changed.
            if( m_OriginalUVs == null || m_OriginalUVs.Length != m_Mesh.uv.Length)
               m_OriginalUVs = m_Mesh.uv;
            // A mesh with no UV channel keeps none.
            Vector2[] uvs = new Vector2[m_OriginalUVs.Length];
            //遍历uv数组根据对应的图片位置修改uv坐标，因为m_ModifyUV长宽不一定为1所以需要增加比例计算
            for (int index = 0; index < uvs.Length; index++)
            {
                //最后将原先图集上的uv位置设置到mesh的uv坐标上面
                uvs[index].x = uvRect.x + uvRectLong* m_OriginalUVs[index].x;
                // For example, an outer UV of (0.5, 0.25, 0.75, 0.5) maps an original UV of (1, 1)
                // to (0.75, 0.5).
                uvs[index].y = uvRect.y + uvRectHeight* m_OriginalUVs[index].y;
            }
            m_Mesh.uv = uvs;
        }
    }

    void Reset()
    {
    }

}
