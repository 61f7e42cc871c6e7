/*
 * Starts each effect play as a coroutine. It waits out the config's delay, asks ResourceHelper for
 * an instance, then places it, moves UI plays to the UI layer and schedules destruction for timed
 * modes. m_DictEffect holds the live plays: a play is listed from the moment it starts, and
 * DestroyEffect unlists it and frees its instance. A coroutine that finds its id gone stops before
 * loading. All players share one static id counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays effect prefabs, by effect config id or by path, on behalf of the object it sits on.
/// Each play gets an instance id (never 0) that DestroyEffect takes, also while the effect is
/// still waiting for its delay or its prefab; destroying the player destroys its effects.
/// </summary>
public class EffectPlayer : MonoBehaviour
{
    private class EffectUnit
    {
        /// <summary>
        /// Stays 0 until the load request returns its id; DestroyEffect frees an instance only once
        /// this is set.
        /// </summary>
        public int resourceID;
    }

    /// <summary>
    /// Pre-incremented, so the first id is 1 and 0 is left to mean no play, as the config-miss
    /// overloads return.
    /// </summary>
    private static int s_NextInstanceID;
    private readonly Dictionary<int, EffectUnit> m_DictEffect = new Dictionary<int, EffectUnit>();

    public int PlayEffect(int effectConfigID, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        return PlayEffect(effectConfigID, null, mode, onLoad);
    }

    public int PlayEffect(int effectConfigID, Transform parent, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        ConfigManager.EffectConfig config = ConfigManager.GetEffectConfig(effectConfigID);
        if (config == null)
        {
            return 0;
        }
        return Play(config.filePath, config, parent, config.localPosition, mode, onLoad);
    }

    /// <summary>
    /// The given local position replaces the config's.
    /// </summary>
    public int PlayEffect(int effectConfigID, Transform parent, Vector3 localPosition, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        ConfigManager.EffectConfig config = ConfigManager.GetEffectConfig(effectConfigID);
        if (config == null)
        {
            return 0;
        }
        return Play(config.filePath, config, parent, localPosition, mode, onLoad);
    }

    /// <summary>
    /// A prefab with no config: no parent, no delay, lives until destroyed.
    /// </summary>
    public int PlayEffect(string path, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        return Play(path, null, null, Vector3.zero, mode, onLoad);
    }

    public void DestroyEffect(int instanceID)
    {
        EffectUnit unit;
        if (m_DictEffect.TryGetValue(instanceID, out unit))
        {
            m_DictEffect.Remove(instanceID);
            // HasInstance is checked so that destroying effects after ResourceHelper is gone does
            // not reach for a missing singleton.
            if (unit.resourceID != 0 && SingletonMonoBehaviour<ResourceHelper>.HasInstance())
            {
                SingletonMonoBehaviour<ResourceHelper>.Instance.DestroyGameObjectInstance(unit.resourceID);
            }
        }
    }

    private int Play(string path, ConfigManager.EffectConfig config, Transform parent, Vector3 localPosition, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        int instanceID = ++s_NextInstanceID;
        // Listed before the coroutine starts, so a DestroyEffect straight after the call already
        // cancels the play during its delay.
        m_DictEffect.Add(instanceID, new EffectUnit());
        StartCoroutine(PlayImp(instanceID, path, config, parent, localPosition, mode, onLoad));
        return instanceID;
    }

    private IEnumerator PlayImp(int instanceID, string path, ConfigManager.EffectConfig config, Transform parent, Vector3 localPosition, EffectPlayMode mode, Action<GameObject> onLoad)
    {
        if (config != null && config.delayTime > 0)
        {
            yield return new WaitForSeconds(config.delayTime);
        }
        EffectUnit unit;
        // A play destroyed during its delay is no longer in the dictionary here, so no prefab is
        // loaded.
        if (!m_DictEffect.TryGetValue(instanceID, out unit))
        {
            yield break;
        }
        Action<GameObject> loaded = (go) =>
        {
            if (go == null)
            {
                return;
            }
            // parentPath is looked up only when no parent was passed. If no object has that path,
            // the effect ends up at the scene root.
            if (parent == null && config != null && !string.IsNullOrEmpty(config.parentPath))
            {
                GameObject parentGo = GameObject.Find(config.parentPath);
                parent = parentGo != null ? parentGo.transform : null;
            }
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            if (config != null)
            {
                go.transform.localRotation = Quaternion.Euler(config.localRotation);
                go.transform.localScale = config.localScale;
            }
            if (mode == EffectPlayMode.UI)
            {
                MyUnityTool.SetLayer(go, Setting.LAYER_UI, true);
            }
            // Loop mode, or no config, leaves lifeTime at 0, and the effect lives until
            // DestroyEffect or OnDestroy. A Once effect with duration 2 is destroyed 2 seconds
            // after it loads.
            float lifeTime = 0;
            if (config != null && config.loopMode == EffectLoopMode.Once)
            {
                lifeTime = config.duration;
            }
            else if (config != null && config.loopMode == EffectLoopMode.LoopTime)
            {
                lifeTime = config.loopTime;
            }
            if (lifeTime > 0)
            {
                StartCoroutine(DestroyLater(instanceID, lifeTime));
            }
            if (onLoad != null)
            {
                onLoad(go);
            }
        };
        // Storing the request's id lets a DestroyEffect made while the prefab is still loading
        // free the instance through ResourceHelper.
        unit.resourceID = SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(path, loaded);
    }

    private IEnumerator DestroyLater(int instanceID, float delay)
    {
        yield return new WaitForSeconds(delay);
        DestroyEffect(instanceID);
    }

    private void OnDestroy()
    {
        // The keys are copied first because DestroyEffect removes entries from the dictionary
        // being walked.
        foreach (int instanceID in new List<int>(m_DictEffect.Keys))
        {
            DestroyEffect(instanceID);
        }
    }
}
