/*
 * Observer that scrolls a background material's UV offset in the direction the main player moves.
 * It writes the accumulated offset to the _ScrollX and _ScrollY shader properties. Start registers
 * with the driver, resolves the renderer and its material instance, and for sprites passes the
 * sprite's outer UV rectangle to the shader. OnDestroy zeroes the scroll properties and may
 * destroy the material instance before unregistering.
 */
using UnityEngine;

/// <summary>
/// 场景背景滚动
/// </summary>
public class SceneBgScroll : PlayerMoveObserver
{
    /// <summary>
    /// 渲染器 
    /// </summary>
    public Renderer m_Renderer;
    /// <summary>
    /// 渲染器的材质
    /// </summary>
    private Material m_Material;
    /// <summary>
    /// 是否是SpriteRender
    /// </summary>
    public bool m_IsSpriteRender = false;

    /// <summary>
    /// 当前UV坐标的偏移值
    /// </summary>
    private Vector2 m_UVOffset = Vector2.zero;
    /// <summary>
    /// 速度调整的比率（滚动速度）
    /// </summary>
    public float m_UVSpeedRate = .1f;
    /// <summary>
    /// 滚动方向
    /// </summary>
    public Vector2 m_UVDir = Vector2.one;

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Start()
    {
        // Registration happens before the renderer checks, so the component stays registered even
        // if it disables itself below.
        base.Start();
        //如果没有给渲染器则尝试自动获取
        if (m_Renderer == null)
        {
            m_Renderer = GetComponent<Renderer>();
        }
        if (m_Renderer == null)
        {
            enabled = false;
            return;
        }
        // Renderer.material returns this renderer's own copy, which Clear destroys later.
        m_Material = m_Renderer.material;
        if (m_Material == null)
        {
            enabled = false;
            return;
        }

        if (m_IsSpriteRender)
        {
            SpriteRenderer render = GetComponent<SpriteRenderer>();
            if (render != null && render.sprite != null)
            {
                // GetOuterUV packs the rectangle as (minX, minY, maxX, maxY), which is why z and w
                // feed the max properties.
                Vector4 uv = UnityEngine.Sprites.DataUtility.GetOuterUV(render.sprite);
                m_Material.SetFloat("_UVMinX", uv.x);
                m_Material.SetFloat("_UVMaxX", uv.z);
                m_Material.SetFloat("_UVMinY", uv.y);
                m_Material.SetFloat("_UVMaxY", uv.w);
            }
        }
        // A zero vector normalizes to zero, so this only writes the current offset, still zero, to
        // the material once.
        UpdateDelta(Vector3.zero);
    }

    protected override void OnDestroy()
    {
        Clear();
        base.OnDestroy();
    }

    void Update()
    {

    }

    public override void UpdateDelta(Vector3 delta)
    {
        // Only direction counts: delta is normalized and z dropped. For example, (3,4,0) at
        // deltaTime 0.02 with rate 0.1 adds (0.0012, 0.0016) before the direction scaling.
        Vector2 dir = delta.normalized;
        Vector2 uvDelta = Time.deltaTime * dir * m_UVSpeedRate;
        // m_UVDir scales or flips each axis; for example, (-1, 1) reverses the horizontal scroll.
        uvDelta.x = uvDelta.x * m_UVDir.x;
        uvDelta.y = uvDelta.y * m_UVDir.y;
        m_UVOffset = m_UVOffset + uvDelta; //因为上面的UV坐标是向下更新的,这里是给偏移补正
        if (m_Material != null)
        {
            m_Material.SetFloat("_ScrollX", m_UVOffset.x);
            m_Material.SetFloat("_ScrollY", m_UVOffset.y);
        }
    }

    private void Clear()
    {
        if (m_Material != null)
        {
            // The scroll properties are reset before any destroy happens, so a material that is
            // kept does not retain the offset.
            m_Material.SetFloat("_ScrollX", 0);
            m_Material.SetFloat("_ScrollY", 0);
            // The instance made in Start goes with this object's own renderer.
            if (m_Renderer == null || m_Renderer.gameObject == gameObject)
            {
                Destroy(m_Material);
            }
        }
    }
}
