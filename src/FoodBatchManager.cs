/*
 * Groups food sprites into render batches keyed by resource path, so that entities sharing a
 * resource draw through one MultiSpriteFoodBatch object. A batch is obtained by path or skin ID.
 * The normal lookup takes the first non-full match, and the dynamic lookup takes the emptiest
 * match if it is under half full. Otherwise a new batch is created and loaded. BindFoodBatch
 * records an entity's batch ID, and DestroyEntity uses that record to remove the entity's block
 * and destroy the batch once it is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

/// <summary>
/// 食物批次渲染管理
/// </summary>
public class FoodBatchManager : Singleton<FoodBatchManager>
{
    /// <summary>
    /// Filled only by BindFoodBatch, and DestroyEntity depends on it, so an entity that was never
    /// bound cannot be removed through this manager.
    /// </summary>
    private Dictionary<uint, int/*批次ID*/> m_DictEntityIDFoodBatchID = new Dictionary<uint, int>();    //维护所有实体ID和批次ID的绑定
    private List<BatchInfo> m_ListBatch = new List<BatchInfo>();    //维护所有渲染批次

    private float m_CurrentPosZ = SystemConfig.PositionZFood;

    private MultiSpriteFoodBatch CreateFoodBatch()
    {
        GameObject objBatch = new GameObject();
        objBatch.transform.position = new Vector3(0, 0, m_CurrentPosZ);
        MultiSpriteFoodBatch batch = objBatch.AddComponent<MultiSpriteFoodBatch>();
        // The random step gives each new batch its own depth: starting at Z, the next batch lands
        // somewhere in Z+0.1 to Z+0.2.
        m_CurrentPosZ += UnityEngine.Random.Range(0.1f, 0.2f);
        // Parenting and layer are applied only when renaming is enabled; otherwise the object
        // stays at scene root on its default layer.
        if (SystemConfig.IsRenameGameObject)
        {
            objBatch.name = "FoodBatch_" + batch.GetInstanceID();
            objBatch.transform.SetParent(MySceneManager.Instance.FoodBatchRoot);
            // Depends on the SetParent call above, because the layer is copied from the new
            // parent.
            objBatch.layer = objBatch.transform.parent.gameObject.layer;
        }
        return batch;
    }


    /// <summary>
    /// 为食材分批次
    /// 1.遍历所有批次，有不满的且是同一个资源则返回
    /// 2.否则创建
    /// </summary>
    public MultiSpriteFoodBatch GetFoodBatch(string abPath)
    {
        // Scans in creation order, so the oldest non-full batch for a path is filled first.
        for (int i = 0; i < m_ListBatch.Count; i++)
        {
            BatchInfo batchInfo = m_ListBatch[i];
            if (batchInfo.resPath == abPath && !batchInfo.batch.IsFull())
            {
                return batchInfo.batch;
            }
        }
        // Also reached when no batches exist yet.
        return GetNewFoodBatch(abPath);
    }

    /// <summary>
    /// 为食材分批次
    /// 1.遍历所有批次，有不满的且是同一个资源则返回
    /// 2.否则创建
    /// </summary>
    public MultiSpriteFoodBatch GetFoodBatch(int skinID)
    {
        string abPath = ConfigManager.GetSkinResPath(skinID);
        return GetFoodBatch(abPath);
    }

    /// <summary>
    /// 获得新的批次
    /// </summary>
    public MultiSpriteFoodBatch GetNewFoodBatch(string abPath)
    {
        // Registering the batch in m_ListBatch is what lets later path lookups and DestroyEntity
        // find it.
        MultiSpriteFoodBatch batch = CreateFoodBatch();
        batch.LoadMaterial(abPath);
        BatchInfo info = new BatchInfo();
        info.resPath = abPath;
        info.batch = batch;
        m_ListBatch.Add(info);
        return batch;
    }

    /// <summary>
    /// 获得新的批次
    /// </summary>
    public MultiSpriteFoodBatch GetNewFoodBatch(int skinID)
    {
        string abPath = ConfigManager.GetSkinResPath(skinID);
        MultiSpriteFoodBatch batch = GetNewFoodBatch(abPath);
        return batch;
    }


    /// <summary>
    /// 为食材分批次:用作动态批次
    /// 1.遍历所有批次，选择同一资源中数量最少的批次,且不满一半绑定
    /// 2.否则创建
    /// </summary>
    public MultiSpriteFoodBatch GetDynamicFoodBatch(string abPath)
    {
        BatchInfo selfInfo = null;
        for (int i = 0; i < m_ListBatch.Count; i++)
        {
            BatchInfo info = m_ListBatch[i];
            if (info.resPath == abPath)
            {
                if (selfInfo == null)
                {
                    selfInfo = info;
                }
                else if (info.batch.Count < selfInfo.batch.Count)
                {
                    selfInfo = info;
                }
            }
        }
        // Even the emptiest batch is reused only while under half full; otherwise a new batch is
        // made, which spreads dynamic entities across more batches.
        if (selfInfo != null && selfInfo.batch.LessThanHalf())
        {
            return selfInfo.batch;
        }
        return GetNewFoodBatch(abPath);
    }

    /// <summary>
    /// 为食材分批次:用作动态批次
    /// 1.遍历所有批次，选择同一资源中数量最少的批次,且不满一半绑定
    /// 2.否则创建
    /// </summary>
    public MultiSpriteFoodBatch GetDynamicFoodBatch(int skinID)
    {
        string abPath = ConfigManager.GetSkinResPath(skinID);
        return GetDynamicFoodBatch(abPath);
    }

    /// <summary>
    /// 绑定实体和批次ID
    /// </summary>
    /// <param name="entityID">实体ID</param>
    /// <param name="batchID">批次ID</param>
    public void BindFoodBatch(uint entityID, int batchID)
    {
        // A duplicate is logged but still overwrites the old batch ID, so the entity is afterwards
        // tracked only under the new batch.
        if (m_DictEntityIDFoodBatchID.ContainsKey(entityID))
        {
            Debug.LogErrorFormat("ModelManager.BindFoodBatch:entityID {0} batchID {1} 重复", entityID, batchID);
        }
        m_DictEntityIDFoodBatchID[entityID] = batchID;
    }


    /// <summary>
    /// 用实体ID从批次中删除，批次为空时销毁该批次
    /// </summary>
    /// <param name="entityID">实体ID</param>
    /// <returns>是否删除成功</returns>
    public bool DestroyEntity(uint entityID)
    {
        if (m_DictEntityIDFoodBatchID.ContainsKey(entityID))//从批次里面删除
        {
            int batchID = m_DictEntityIDFoodBatchID[entityID];
            m_DictEntityIDFoodBatchID.Remove(entityID);//1.从绑定的所有实体ID里面删除
            // Removing from m_ListBatch inside this loop is harmless because the method returns
            // right after.
            for (int i = 0; i < m_ListBatch.Count; i++)
            {
                BatchInfo info = m_ListBatch[i];
                if (info.batch.ID == batchID)
                {
                    info.batch.RemoveBlock(entityID);//2.把自己在批里面的信息删除
                    if (info.batch.IsEmpty())
                    {
                        GameObject.Destroy(info.batch.gameObject);
                        m_ListBatch.Remove(info);
                    }
                    return true;
                }
            }
            
        }
        // Reached both when the entity is unbound and when its bound batch ID matches no batch; in
        // the second case the binding has already been removed.
        Debug.LogErrorFormat("FoodBatchManager.DestroyEntity:在批次渲染中 删除实体ID {0}错误", entityID);
        return false;
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_ListBatch.Count; i++)
        {
            GameObject.Destroy(m_ListBatch[i].batch.gameObject);
        }
        m_ListBatch.Clear();
        m_DictEntityIDFoodBatchID.Clear();
        // Resetting Z means batches created after Clear reuse depths from the start.
        m_CurrentPosZ = SystemConfig.PositionZFood;
    }

    private class BatchInfo
    {
        public string resPath; //批次资源
        public MultiSpriteFoodBatch batch;      //批次
    }
}
