using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data of one battle entity: what the server said about it (ids, speeds, effects, cells,
/// satellites) and its load state. It lives in ModelManager from creation to destroy, before
/// and after the Model that shows it.
/// </summary>
public class ModelUnit
{
    /// <summary>
    /// A satellite circling its master: an effect (its config id) on a circle round the master's
    /// rotation centre, just outside the master's cells.
    /// </summary>
    public class SatelliteInfo
    {
        public uint m_iID;
        public int m_iCfgId;
        public uint m_iMasterId;
        public int m_iRoteSpeed;
        public float m_fStartAngle;
        public uint m_iTimeMs;
        public bool m_bShouldFadeOut;
        public bool m_bShouldDestroy;

        private float m_fAngle;
        private float m_fLeftFadeTime;
        private int m_EffectInstanceID;
        private GameObject m_Go;

        public void Init()
        {
            m_fAngle = m_fStartAngle;
        }

        /// <summary>
        /// Plays the effect once the master's model exists, and places it at the current angle.
        /// </summary>
        public void Draw()
        {
            Model master = Singleton<ModelManager>.Instance.GetModel(m_iMasterId);
            if (master == null || master.m_RotationCenter == null)
            {
                return;
            }
            if (m_EffectInstanceID == 0)
            {
                // Marked as playing first: an effect already loaded calls back (and Draw) at once.
                m_EffectInstanceID = -1;
                m_EffectInstanceID = SingletonMonoBehaviour<EffectMgr>.Instance.PlayEffect(m_iCfgId, master.m_RotationCenter, (go) =>
                {
                    m_Go = go;
                    Draw();
                });
            }
            if (m_Go != null)
            {
                float radius = master.GetRadiusFromRotationCenterToBorder() + 1;
                float rad = m_fAngle * Mathf.Deg2Rad;
                m_Go.transform.localPosition = new Vector3(Mathf.Cos(rad) * radius, Mathf.Sin(rad) * radius, 0);
            }
        }

        public void StartFadeAnimation()
        {
            m_fLeftFadeTime = SystemConfig.SatelliteFadeOutTime;
            if (m_Go != null)
            {
                TweenAlphaGroup.Begin(m_Go, SystemConfig.SatelliteFadeOutTime, 1, 0);
            }
        }

        /// <summary>
        /// Turns by speed * deltaTime degrees; false once the satellite is gone.
        /// </summary>
        public bool Update(float speed, float deltaTime)
        {
            if (m_bShouldDestroy)
            {
                m_fLeftFadeTime -= deltaTime;
                if (!m_bShouldFadeOut || m_fLeftFadeTime <= 0)
                {
                    Destroy();
                    return false;
                }
            }
            m_fAngle = (m_fAngle + speed * deltaTime) % 360;
            Draw();
            return true;
        }

        public void Destroy()
        {
            if (m_EffectInstanceID != 0 && SingletonMonoBehaviour<EffectMgr>.HasInstance())
            {
                SingletonMonoBehaviour<EffectMgr>.Instance.DestroyEffect(m_EffectInstanceID);
            }
            m_EffectInstanceID = 0;
            m_Go = null;
        }
    }

    /// <summary>
    /// The hero skill that is the accelerate (spray) button; no config names it.
    /// </summary>
    public const uint AccelerateSkillID = 1001;

    public uint m_EntityID;
    public EntityType m_EntityType;
    public EntityType m_RealEntityType;
    public ModelState state;
    public Model m_Model;

    public int m_SkinID;
    public string m_RoleName;
    public uint m_TeamID;
    public string m_TeamName;
    public uint m_HeroID;
    public string m_Portrait;
    public uint m_SkillID;
    public int m_BattleIdentEffect;
    public int m_HaloEffectID;
    public int m_MoveEffectID;
    public int m_KillEffectID;

    public float m_BaseMoveSpeed;
    public float m_BaseRotateSpeed;
    public float m_TurnSmoothTime;
    public int m_ProtectState;
    public bool m_IsAccelerate;
    public bool m_IsInCameraView;
    public bool m_bStoped;
    public bool m_bSilence;

    public int m_GearProtectCount;
    /// <summary>
    /// A steel gear's position that arrived before its model; negative means none.
    /// </summary>
    public float m_GearPosX = -1f;
    public float m_GearPosY = -1f;

    /// <summary>
    /// The cells, keyed by Model.GetCachePositionID of their position.
    /// </summary>
    public Dictionary<long, Vector2> ListPosition = new Dictionary<long, Vector2>();
    public BlockUnitInfo m_ServerCoreBlockInfo = SystemConfig.IsUseServerCoreBlockInfo ? new BlockUnitInfo() : null;

    public float m_fSatellateRotateSpeed;
    public List<SatelliteInfo> m_kListSatelliteInfo = new List<SatelliteInfo>();

    /// <summary>
    /// Set when the cells change; the model merges them again and clears it.
    /// </summary>
    public bool IsDataDirty { get; set; }

    public int BlockNum
    {
        get { return ListPosition.Count; }
    }

    public float TurnSmoothTime
    {
        get { return m_TurnSmoothTime; }
    }

    public void Init(Model model)
    {
        m_Model = model;
    }

    public bool IsMainPlayer()
    {
        return m_EntityType == EntityType.MainPlayer;
    }

    public uint GetSkillID()
    {
        return m_SkillID;
    }

    public bool IsAccelerateSkill()
    {
        return m_SkillID == AccelerateSkillID;
    }

    /// <summary>
    /// Skill 1009's range circle has no view in the project (no prefab or config names one), so
    /// nothing is made for it.
    /// </summary>
    public void CreateRangeCircle()
    {
    }

    public void CreateBlocks(LinkedList<Vector2> listPosition)
    {
        ListPosition.Clear();
        AddAndDeleteBlocks(listPosition, null);
    }

    /// <summary>
    /// Either list may be null; the removed cells go first, so a cell in both lists stays.
    /// </summary>
    public void AddAndDeleteBlocks(LinkedList<Vector2> listAdd, LinkedList<Vector2> listRemove)
    {
        if (listRemove != null)
        {
            foreach (Vector2 pos in listRemove)
            {
                ListPosition.Remove(Model.GetCachePositionID(pos));
            }
        }
        if (listAdd != null)
        {
            foreach (Vector2 pos in listAdd)
            {
                ListPosition[Model.GetCachePositionID(pos)] = pos;
            }
        }
        IsDataDirty = true;
    }

    public void UpdateCoreBlockInfoFromServer(Vector2 pos, int size)
    {
        BlockUnitInfo info = new BlockUnitInfo();
        info.position = pos;
        info.scale = new Vector3(size, size, 1);
        m_ServerCoreBlockInfo = info;
        IsDataDirty = true;
    }

    public void STAdd(SatelliteInfo info)
    {
        m_kListSatelliteInfo.Add(info);
    }

    public void UpdateSatelliteRotation(float deltaTime)
    {
        for (int i = m_kListSatelliteInfo.Count - 1; i >= 0; --i)
        {
            if (!m_kListSatelliteInfo[i].Update(m_fSatellateRotateSpeed, deltaTime))
            {
                m_kListSatelliteInfo.RemoveAt(i);
            }
        }
    }

    public void OnDestroy()
    {
        for (int i = 0; i < m_kListSatelliteInfo.Count; ++i)
        {
            m_kListSatelliteInfo[i].Destroy();
        }
        m_kListSatelliteInfo.Clear();
    }
}
