using System;
using System.Collections.Generic;
using Framework;
using UnityEngine;

/// <summary>
/// Loads prefabs and assets through the ResourceModule. Each instance made from a prefab gets an
/// id; destroying it by id gives back the bundle reference, and an instance still loading is
/// dropped when it arrives.
/// </summary>
public class ResourceHelper : SingletonMonoBehaviour<ResourceHelper>
{
    private class InstanceUnit
    {
        public ResourceHolder holder;
        public GameObject gameObject;
    }

    private int m_NextInstanceID;
    private readonly Dictionary<int, InstanceUnit> m_DictInstance = new Dictionary<int, InstanceUnit>();

    public int LoadGameObjectInstance(string path, Action<GameObject> finish)
    {
        return LoadGameObjectInstance(path, true, finish);
    }

    public int LoadGameObjectInstance(string path, bool isAsync, Action<GameObject> finish)
    {
        int id = ++m_NextInstanceID;
        var unit = new InstanceUnit();
        m_DictInstance.Add(id, unit);
        Driver.Query<ResourceModule>().LoadResourceHolder(path, isAsync, holder =>
        {
            if (!m_DictInstance.ContainsKey(id))
            {
                holder.Release();
                return;
            }
            unit.holder = holder;
            var prefab = holder.Asset as GameObject;
            if (prefab == null)
            {
                Debug.LogErrorFormat("ResourceHelper.LoadGameObjectInstance: {0} is no prefab", path);
            }
            else
            {
                unit.gameObject = Instantiate(prefab);
            }
            if (finish != null)
            {
                finish(unit.gameObject);
            }
        });
        return id;
    }

    public void DestroyGameObjectInstance(int id)
    {
        InstanceUnit unit;
        if (m_DictInstance.TryGetValue(id, out unit))
        {
            m_DictInstance.Remove(id);
            if (unit.gameObject != null)
            {
                Destroy(unit.gameObject);
            }
            if (unit.holder != null)
            {
                unit.holder.Release();
            }
        }
    }

    /// <summary>The asset stays loaded: its reference is kept for the rest of the run.</summary>
    public void LoadAsset<T>(string path, Action<T> finish) where T : UnityEngine.Object
    {
        Driver.Query<ResourceModule>().LoadResourceHolder(path, true, holder => finish(holder.Asset as T));
    }
}
