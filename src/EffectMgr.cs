/*
 * Offers a singleton front end for starting and stopping effects by config ID. Every PlayEffect
 * overload passes EffectPlayMode.Scene, and every PlayUIEffect overload passes EffectPlayMode.UI,
 * to one shared EffectPlayer, with a null onLoad when none is given. The int each one returns is
 * the handle later passed to DestroyEffect.
 */
using UnityEngine;
using System;

public class EffectMgr
    : SingletonMonoBehaviour<EffectMgr>
{  
    EffectPlayer m_EffectPlayer = null;

    /// <summary>
    /// Adds the EffectPlayer to this manager's own GameObject on first access and caches it, so
    /// every call, DestroyEffect included, uses the same player.
    /// </summary>
    EffectPlayer EffectPlayer
    {
        get
        {
            if (null == m_EffectPlayer)
            {
                m_EffectPlayer = gameObject.AddComponent<EffectPlayer>();
            }
            return m_EffectPlayer;
        }
    }


    #region 特效播放接口

    /// <summary>
    /// Without a parent, the call goes to the EffectPlayer overload that takes no Transform at all.
    /// </summary>
    public int PlayEffect(int effectConfigID)
    {
        return EffectPlayer.PlayEffect(effectConfigID, EffectPlayMode.Scene, null);
    }

    /// <summary>
    /// Chains to the overload that takes a parent and a callback, passing onLoad as null.
    /// </summary>
    public int PlayEffect(int effectConfigID, Transform parent)
    {
        return PlayEffect(effectConfigID, parent, null);
    }

    public int PlayEffect(int effectConfigID, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, EffectPlayMode.Scene, onLoad);
    }

    public int PlayEffect(int effectConfigID, Transform parent, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, parent, EffectPlayMode.Scene, onLoad);
    }

    public int PlayEffect(int effectConfigID, Transform parent, Vector3 localPosition)
    {
        return PlayEffect(effectConfigID, parent, localPosition, null);
    }

    public int PlayEffect(int effectConfigID, Transform parent, Vector3 localPosition, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, parent, localPosition, EffectPlayMode.Scene, onLoad);
    }

    public int PlayUIEffect(int effectConfigID)
    {
        return EffectPlayer.PlayEffect(effectConfigID, EffectPlayMode.UI, null);
    }

    public int PlayUIEffect(int effectConfigID, Transform parent)
    {
        return PlayUIEffect(effectConfigID, parent, null);
    }

    public int PlayUIEffect(int effectConfigID, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, EffectPlayMode.UI, onLoad);
    }

    public int PlayUIEffect(int effectConfigID, Transform parent, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, parent, EffectPlayMode.UI, onLoad);
    }

    /// <summary>
    /// This is the only UI overload that takes a local position, and it always requires a callback
    /// argument.
    /// </summary>
    public int PlayUIEffect(int effectConfigID, Transform parent, Vector3 localPosition, Action<GameObject> onLoad)
    {
        return EffectPlayer.PlayEffect(effectConfigID, parent, localPosition, EffectPlayMode.UI, onLoad);
    }

    public void DestroyEffect(int instanceID)
    {
        EffectPlayer.DestroyEffect(instanceID);
    }

    #endregion
}
