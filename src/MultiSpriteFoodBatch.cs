/*
 * Merges many sprite quads, each keyed by an entity ID, into one dynamic mesh drawn with a single
 * material taken from a loaded atlas. Callers add, tween or remove blocks, and each change only
 * marks the batch dirty. Update rebuilds the mesh through PostRender every frame while tweens run,
 * and otherwise at most once every SystemConfig.MultiSpriteFoodBatchUpdateFrameCount frames.
 * Nothing is drawn until the LoadMaterial callback has set m_Material, because Update skips all
 * work while it is null. Tweened blocks live in both dictionaries, and once the tween ends they
 * stay in m_DictMeshInfo at their end position.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;
using UnityEngine.Sprites;

public class MultiSpriteFoodBatch : ResourceLoader
{
    /// <summary>
    /// One quad. It holds four world-space corners in the order bottom-left, top-left, top-right,
    /// bottom-right, which matches the UV order in SetUVData. It holds either ready UVs or a sprite
    /// name still to be resolved in the atlas.
    /// </summary>
    private class MeshInfo
    {
        //成员变量
        public Vector3[] vertices = new Vector3[4];
        public Vector2[] uvs = null;
        public string spriteName;

        //成员方法
        public void SetGeometryData(Vector3 position, float angle)
        {
            // A unit quad centred on the origin, so every block is 1 by 1 world unit before
            // rotation and translation.
            const float left = -0.5f;
            const float right = 0.5f;
            const float bottom = -0.5f;
            const float top = 0.5f;

            // Whole corners, z included: the vertices hold the last placement, whose z must not add up.
            vertices[0] = new Vector3(left, bottom);
            vertices[1] = new Vector3(left, top);
            vertices[2] = new Vector3(right, top);
            vertices[3] = new Vector3(right, bottom);

            //旋转方向与顶点顺序（位置）有关，目前只用到了一个方向的旋转，现阶段不考虑旋转优化处理
            //绕Z轴逆时针旋转，屏幕坐标系原因
            Matrix4x4 worldMatrix = Matrix4x4.TRS(position, Quaternion.Euler(0f, 0f, angle), Vector3.one);
            // The corners are rotated by angle degrees about z, then moved to position. For
            // example, angle 90 turns corner (-0.5,-0.5) into (0.5,-0.5) before position is added.
            vertices[0] = worldMatrix.MultiplyPoint3x4(vertices[0]);
            vertices[1] = worldMatrix.MultiplyPoint3x4(vertices[1]);
            vertices[2] = worldMatrix.MultiplyPoint3x4(vertices[2]);
            vertices[3] = worldMatrix.MultiplyPoint3x4(vertices[3]);
        }

        public void SetUVData(Sprite sprite)
        {
            // On a null sprite uvs keeps its old value, which is null for a fresh block, and
            // PostRender skips a block whose uvs is null.
            if (sprite == null)
            {
                Debug.LogError("MultiSpriteFoodBatch.MeshInfo.SetUVData: sprite is null");
                return;
            }

            // The outer UV is the sprite's rectangle in the atlas texture as (xMin, yMin, xMax,
            // yMax), so the four UVs below follow the vertex corner order.
            var outerUV = DataUtility.GetOuterUV(sprite);
            if (uvs == null)
            {
                uvs = new Vector2[4];
            }
            
            uvs[0] = new Vector2(outerUV.x, outerUV.y);
            uvs[1] = new Vector2(outerUV.x, outerUV.w);
            uvs[2] = new Vector2(outerUV.z, outerUV.w);
            uvs[3] = new Vector2(outerUV.z, outerUV.y);
        }
    }
    
    /// <summary>
    /// A quad that moves in a straight line from startPos to endPos over tweenTime seconds.
    /// leftTime counts down to 0, and curPos holds the current interpolated position.
    /// </summary>
    private class TweenPositionMeshInfo : MeshInfo
    {
        public Vector3 curPos = Vector3.zero;
        public Vector3 startPos = Vector3.zero;
        public Vector3 endPos = Vector3.zero;

        public float angle;
        public float tweenTime;
        public float leftTime;

        public void UpdateGeometryData()
        {
            SetGeometryData(curPos, angle);
        }
    }

    /// <summary>
    /// Created lazily. An existing MeshRenderer on the object is reused before a new one is added;
    /// the MeshFilter below works the same way.
    /// </summary>
    private MeshRenderer m_Render;
    private MeshRenderer Render
    {
        get
        {
            if(m_Render == null)
            {
                m_Render = this.gameObject.GetComponent<MeshRenderer>();
                if(m_Render == null)
                {
                    m_Render = this.gameObject.AddComponent<MeshRenderer>();
                }
            }
            return m_Render;
        }
    }
    private MeshFilter m_Filter;
    private MeshFilter Filter
    {
        get
        {
            if (m_Filter == null)
            {
                m_Filter = this.gameObject.GetComponent<MeshFilter>();
                if (m_Filter == null)
                {
                    m_Filter = this.gameObject.AddComponent<MeshFilter>();
                }
            }
            return m_Filter;
        }
    }
    /// <summary>
    /// 用于记录数据是否有更新，降低Mesh更新频率
    /// </summary>
    private bool m_IsDirty = false;
    /// <summary>
    /// 静态批次材质，利用Atlas进行材质共享，Unity会把共用一个材质的动态批次整合提交一次DrawCall
    /// </summary>
    [HideInInspector]
    public Material m_Material = null;
    /// <summary>
    /// Set by the LoadMaterial callback. PostRender and TweenPosition look sprite names up in it.
    /// </summary>
    private Atlas m_Atlas = null;

    /// <summary>
    /// 仅用作Unity编辑器显示，不适合发布
    /// </summary>
    private string m_AtlasPath = null;
    /// <summary>
    /// 如果小于该数值，则更新Mesh的绘制数目减少，梯度变化以提升效率
    /// </summary>
    private int m_MaxQuadCount = 0;
    /// <summary>
    /// Number of quads drawn by the previous PostRender, used to zero the triangles of quads that
    /// have disappeared since.
    /// </summary>
    private int m_LastQuadCount = 0;
    /// <summary>
    /// Buffers sized for m_MaxQuadCount quads, with 4 vertices and 4 UVs and 6 triangle indices per
    /// quad. They are replaced only when they must grow, so they are often longer than the drawn
    /// count.
    /// </summary>
    private Vector3[] m_VerticeList = null;
    private Vector2[] m_UVList = null;
    private int[] m_TrianglesList = null;

    /// <summary>
    /// key为唯一的自增ID（entityID），与boundle无关
    /// </summary>
    private Dictionary<uint, MeshInfo> m_DictMeshInfo = new Dictionary<uint, MeshInfo>();
    /// <summary>
    /// Blocks that are still moving. Each value is the same object that is also stored in
    /// m_DictMeshInfo under the same ID.
    /// </summary>
    private Dictionary<uint, TweenPositionMeshInfo> m_DictTweenPositionMeshInfo = new Dictionary<uint, TweenPositionMeshInfo>();
    /// <summary>
    /// 优化互斥监测的SystemConfig.MultiSpriteFoodBatchUpdateFrameCount个帧数集中处理一次批次数据刷新
    /// </summary>
    private int m_UpdateCount = SystemConfig.MultiSpriteFoodBatchUpdateFrameCount;
    
    public int ID
    {
        get{ return GetInstanceID(); }
    }
    
    void Start()
    {
        
    }
    void Update()
    {
        if (m_Material != null)
        {
            //实体位置变换逻辑单独从刷新流程中抽出
            //标记TweenPosition处理的实体一定是刷新流程的实体
            if(m_DictTweenPositionMeshInfo.Count > 0)
            {
                // While any tween runs, the mesh is rebuilt every frame and the frame counter
                // below does not advance.
                TweenPosition();
                PostRender();
            }
            else
            {
                // Otherwise the mesh is rebuilt at most every
                // SystemConfig.MultiSpriteFoodBatchUpdateFrameCount frames. For example, with 5 a
                // change shows up within five frames, and all changes made in between are merged
                // into one PostRender.
                --m_UpdateCount;
                if (m_UpdateCount <= 0)
                {
                    //实体Mesh数据合批
                    m_UpdateCount = SystemConfig.MultiSpriteFoodBatchUpdateFrameCount;
                    if (m_IsDirty)
                    {
                        PostRender();
                    }
                }
            }
        }

        //Unity Editor
        UpdateEditor();
    }

    public void LoadMaterial(string atlasPath)
    {
        // Runs once the atlas has loaded. The material comes from MaterialManager, so all batches
        // using the same atlas texture share one material.
        System.Action<Atlas> callback = delegate(Atlas atlas)
        {
            m_Atlas = atlas;
            m_Material = MaterialManager.GetMaterial(m_Atlas.texture);
        };

        LoadResource<Atlas>(atlasPath, callback);
        // Used only in the error message PostRender writes when the material is missing.
        m_AtlasPath = atlasPath;
    }

    public void AddBlock(uint entityID, Vector3 position, float angle, int skinID)
    {
        MeshInfo meshInfo = new MeshInfo();
        meshInfo.SetGeometryData(position, angle);
        // Only the sprite name is stored here, and its UVs are resolved from the atlas in
        // PostRender, so this overload can be used before the atlas has loaded.
        string spriteName = ConfigManager.GetSkinSpriteName(skinID, 1);
        meshInfo.spriteName = spriteName;
        // An existing entry with the same ID is replaced.
        m_DictMeshInfo[entityID] = meshInfo;
        m_IsDirty = true;
    }
    public void AddBlock(uint entityID, Vector3 position, float angle, Sprite sprite)
    {
        MeshInfo meshInfo = new MeshInfo();
        meshInfo.SetGeometryData(position, angle);
        // The UVs are taken from the sprite now, so PostRender needs no atlas lookup for this
        // block.
        meshInfo.SetUVData(sprite);
        m_DictMeshInfo[entityID] = meshInfo;
        m_IsDirty = true;
    }
    public void AddBlock(uint entityID, Vector3 position, float angle, Vector2[] uvs)
    {
        MeshInfo meshInfo = new MeshInfo();
        meshInfo.SetGeometryData(position, angle);
        // The array is stored by reference, so later changes made to it by the caller appear in
        // the next rebuild.
        meshInfo.uvs = uvs;
        m_DictMeshInfo[entityID] = meshInfo;
        m_IsDirty = true;
    }

    public void AddTweenBlock(uint entityID, Vector3 startPos, float angle, Vector3 targetPos, float tweenTime, int skinID)
    {
        // A skin ID of 0 is only logged, and the block is still added.
        if(skinID == 0)
        {
            Debug.LogErrorFormat("MultiSpriteFoodBatch.AddTweenBlock:EntityID {0} SkinID is 0 ", entityID);
        }

        TweenPositionMeshInfo tweenPositionMeshInfo = new TweenPositionMeshInfo();
        tweenPositionMeshInfo.SetGeometryData(startPos, angle);
        string spriteName = ConfigManager.GetSkinSpriteName(skinID, 1);
        tweenPositionMeshInfo.spriteName = spriteName;
        tweenPositionMeshInfo.curPos = startPos;
        tweenPositionMeshInfo.startPos = startPos;
        tweenPositionMeshInfo.endPos = targetPos;
        tweenPositionMeshInfo.tweenTime = tweenTime;
        // leftTime starts at the full duration and is counted down by TweenPosition.
        tweenPositionMeshInfo.leftTime = tweenTime;
        tweenPositionMeshInfo.angle = angle;

        // The same object goes under the same ID into both dictionaries: TweenPosition moves it,
        // and PostRender draws it.
        m_DictTweenPositionMeshInfo[entityID] = tweenPositionMeshInfo;
        //兼容PostRender的MeshInfo
        m_DictMeshInfo[entityID] = tweenPositionMeshInfo;

        m_IsDirty = true;
    }
    public void AddTweenBlock(uint entityID, Vector3 startPos, float angle, Vector3 targetPos, float tweenTime, Sprite sprite)
    {
        TweenPositionMeshInfo tweenPositionMeshInfo = new TweenPositionMeshInfo();
        tweenPositionMeshInfo.SetGeometryData(startPos, angle);
        tweenPositionMeshInfo.SetUVData(sprite);
        tweenPositionMeshInfo.curPos = startPos;
        tweenPositionMeshInfo.startPos = startPos;
        tweenPositionMeshInfo.endPos = targetPos;
        tweenPositionMeshInfo.tweenTime = tweenTime;
        tweenPositionMeshInfo.leftTime = tweenTime;
        tweenPositionMeshInfo.angle = angle;

        m_DictTweenPositionMeshInfo[entityID] = tweenPositionMeshInfo;
        //兼容PostRender的MeshInfo
        m_DictMeshInfo[entityID] = tweenPositionMeshInfo;

        m_IsDirty = true;
    }

    public void RemoveBlock(uint entityID)
    {
        bool isSuccess = false;
        if (m_DictMeshInfo.ContainsKey(entityID))
        {
            m_DictMeshInfo.Remove(entityID);
            isSuccess = true;
        }
        // Removing the ID from both dictionaries also stops a tween that is in progress.
        if(m_DictTweenPositionMeshInfo.ContainsKey(entityID))
        {
            m_DictTweenPositionMeshInfo.Remove(entityID);
            isSuccess = true;
        }

        if (isSuccess)
        {
            m_IsDirty = true;
        }
        else
        {
            // An ID found in neither dictionary is only logged and does not mark the batch dirty.
            Debug.LogErrorFormat("MultiSpriteFoodBatch.RemoveBlock:删除实体ID {0} 错误", entityID);
        }
    }

    /// <summary>
    /// Called from TweenPosition with the tweened object's own curPos, angle and uvs. An ID not
    /// present in m_DictMeshInfo is added as a new plain block with these UVs.
    /// </summary>
    private void UpdateBlock(uint entityID, Vector3 position, float angle, Vector2[] uvs)
    {
        if (m_DictMeshInfo.ContainsKey(entityID))
        {
            MeshInfo meshInfo = m_DictMeshInfo[entityID];
            meshInfo.SetGeometryData(position, angle);
            meshInfo.uvs = uvs;
            m_IsDirty = true;
        }
        else
        {
            AddBlock(entityID, position, angle, uvs);
        }
    }

    private void PostRender()
    {
        int newTotalQuadCount = Count;
        // The buffers grow only when the block count exceeds their capacity, and then by
        // SystemConfig.MultiSpriteFoodBatchMeshGrowthRate. For example, 10 blocks with a rate of
        // 1.5 give room for 15 quads, which is 60 vertices and 90 indices. A single block gets
        // exactly one quad.
        if (newTotalQuadCount > m_MaxQuadCount)
        {
            int newMaxQuadNum = newTotalQuadCount;
            if (newMaxQuadNum > 1)
            {
                newMaxQuadNum = Mathf.FloorToInt(newTotalQuadCount * SystemConfig.MultiSpriteFoodBatchMeshGrowthRate);
            }

            m_VerticeList = new Vector3[newMaxQuadNum * 4];
            m_UVList = new Vector2[newMaxQuadNum * 4];
            m_TrianglesList = new int[newMaxQuadNum * 6];

            m_MaxQuadCount = newMaxQuadNum;
        }

        //赋值更新数据
        int vertIndex = 0;
        int uvIndex = 0;
        // Quads are written in dictionary enumeration order, but for blocks with no sprite, which
        // are skipped. Slots from the written count onward keep stale vertices, which the
        // triangle reset below hides.
        var iter = m_DictMeshInfo.GetEnumerator();
        while (iter.MoveNext())
        {
            MeshInfo meshInfo = iter.Current.Value;
            if (meshInfo.uvs == null)
            {
                // Resolved here because the atlas may not have been loaded when the block was
                // added. A found sprite's UVs stay in meshInfo.uvs, so the lookup happens once.
                Sprite eatSprite = m_Atlas.Get(meshInfo.spriteName);
                meshInfo.SetUVData(eatSprite);
            }
            if (meshInfo.uvs == null)
            {
                continue;
            }
            m_VerticeList[vertIndex++] = meshInfo.vertices[0];
            m_VerticeList[vertIndex++] = meshInfo.vertices[1];
            m_VerticeList[vertIndex++] = meshInfo.vertices[2];
            m_VerticeList[vertIndex++] = meshInfo.vertices[3];

            m_UVList[uvIndex++] = meshInfo.uvs[0];
            m_UVList[uvIndex++] = meshInfo.uvs[1];
            m_UVList[uvIndex++] = meshInfo.uvs[2];
            m_UVList[uvIndex++] = meshInfo.uvs[3];
        }
        // The number of quads actually written, which is lower than Count when some blocks still
        // have no UVs.
        newTotalQuadCount = vertIndex / 4;

        int vertexCount = newTotalQuadCount * 4;
        int triangleIndex = 0;
        // Each quad becomes two triangles, (0,1,2) and (2,3,0) relative to its first vertex. For
        // example, the second quad uses indices 4,5,6 and 6,7,4.
        for (int i = 0; i < vertexCount; i += 4)
        {
            m_TrianglesList[triangleIndex++] = i;
            m_TrianglesList[triangleIndex++] = i + 1;
            m_TrianglesList[triangleIndex++] = i + 2;
            m_TrianglesList[triangleIndex++] = i + 2;
            m_TrianglesList[triangleIndex++] = i + 3;
            m_TrianglesList[triangleIndex++] = i;
        }

        // Going from 5 quads to 3, for example, sets indices 18 to 29 to 0, which makes those
        // triangles degenerate. Slots past m_LastQuadCount were either never written or were
        // zeroed the same way in an earlier pass.
        if (m_LastQuadCount > newTotalQuadCount)
        {
            //越界的多边形全部置0, 比如回合结束清空的时候
            int resetVertexCount = m_LastQuadCount * 4;
            for (int i = vertexCount; i < resetVertexCount; i += 4)
            {
                m_TrianglesList[triangleIndex++] = 0;
                m_TrianglesList[triangleIndex++] = 0;
                m_TrianglesList[triangleIndex++] = 0;
                m_TrianglesList[triangleIndex++] = 0;
                m_TrianglesList[triangleIndex++] = 0;
                m_TrianglesList[triangleIndex++] = 0;
            }
        }

        m_LastQuadCount = newTotalQuadCount;

        // The mesh is created once and marked dynamic, because its data is replaced on every
        // rebuild.
        if (Filter.mesh == null)
        {
            Filter.mesh = new Mesh();
            Filter.mesh.MarkDynamic();
        }

        Mesh mesh = Filter.mesh;
        // Clearing first means the new vertex array is not checked against the old triangle
        // indices when its length changes.
        mesh.Clear();
        mesh.vertices = m_VerticeList;
        mesh.uv = m_UVList;
        mesh.triangles = m_TrianglesList;
        Render.material = m_Material;

        m_IsDirty = false;

        // When the material is missing, the mesh is still rebuilt and the dirty flag is still
        // cleared; this only adds a log entry.
        if(m_Material == null)
        {
            Debug.LogErrorFormat("MultiSpriteFoodBatch.PostRender:atlas path {0}, material is null", m_AtlasPath);
        }
    }

    private void TweenPosition()
    {
        List<uint> waitedRemovedEntityIDList = new List<uint>();
        var iter = m_DictTweenPositionMeshInfo.GetEnumerator();
        while (iter.MoveNext())
        {
            TweenPositionMeshInfo tweenPositionMeshInfo = iter.Current.Value;
            // A tween made with a tweenTime of 0 or less never enters this branch, so there is no
            // division by zero; it is dropped below without moving.
            if(tweenPositionMeshInfo.leftTime > 0)
            {
                tweenPositionMeshInfo.leftTime -= Time.deltaTime;
                if(tweenPositionMeshInfo.leftTime < 0)
                {
                    // Clamping at 0 makes the last step land exactly on endPos.
                    tweenPositionMeshInfo.leftTime = 0;
                }
                // percent is the share of time elapsed. For example, a tweenTime of 2 and a
                // leftTime of 0.5 give 0.75, three quarters of the way to endPos.
                float percent = (tweenPositionMeshInfo.tweenTime - tweenPositionMeshInfo.leftTime) / tweenPositionMeshInfo.tweenTime;
                percent = Mathf.Clamp01(percent);
                tweenPositionMeshInfo.curPos = Vector3.Lerp(tweenPositionMeshInfo.startPos, tweenPositionMeshInfo.endPos, percent);
                tweenPositionMeshInfo.UpdateGeometryData();                
                // UVs are resolved here too, so a moving block has UVs before UpdateBlock passes
                // them on.
                if (tweenPositionMeshInfo.uvs == null)
                {
                    Sprite eatSprite = m_Atlas.Get(tweenPositionMeshInfo.spriteName);
                    tweenPositionMeshInfo.SetUVData(eatSprite);
                }
                UpdateBlock(iter.Current.Key, tweenPositionMeshInfo.curPos, tweenPositionMeshInfo.angle, tweenPositionMeshInfo.uvs);
            }
            // Finished tweens are collected and removed after the loop, since a Dictionary cannot
            // be changed while it is being enumerated. The quad stays in m_DictMeshInfo at endPos.
            if(tweenPositionMeshInfo.leftTime <= 0)
            {
                waitedRemovedEntityIDList.Add(iter.Current.Key);
            }
        }
        for(int i = 0; i < waitedRemovedEntityIDList.Count; ++i)
        {
            m_DictTweenPositionMeshInfo.Remove(waitedRemovedEntityIDList[i]);
        }
        // The batch is set dirty unconditionally, and Update calls PostRender right after this
        // anyway.
        m_IsDirty = true;
    }

    public int Count
    {
        get{ return m_DictMeshInfo.Count; }
    }

    public bool IsEmpty()
    {
        return m_DictMeshInfo.Count == 0;
    }
    /// <summary>
    /// Capacity is measured against SystemConfig.FoodsBatchMaxNum, and tweened blocks count too.
    /// For example, with a limit of 100, a batch of 100 is full and a batch of 50 is less than
    /// half.
    /// </summary>
    public bool IsFull()
    {
        return Count >= SystemConfig.FoodsBatchMaxNum;
    }
    public bool LessThanHalf()
    {
        return Count <= SystemConfig.FoodsBatchMaxNum * 0.5;
    }

    //仅供Unity窗口监测
    public int m_Count;
    /// <summary>
    /// Runs every frame, even while m_Material is null.
    /// </summary>
    private void UpdateEditor()
    {
        m_Count = Count;
    }
}
