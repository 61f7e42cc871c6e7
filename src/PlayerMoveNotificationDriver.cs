/*
 * Per-frame broadcaster that tracks the main player's position and pushes movement deltas to every
 * registered PlayerMoveObserver. Instance is set in Awake and cleared in OnDestroy, so observers
 * can register only while it exists. The stored baseline advances only when a delta is sent, so
 * small movements build up until one axis passes 0.1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 这个类是作为推拉结构里面的驱动器，会通知最新的移动数据
/// 外部想获取移动数据的物体需要作为观察者继承在这里面的
/// PlayerMoveObserver类，这个类会在每一帧发送消息提示
/// 最新的移动数据变化
/// </summary>
public class PlayerMoveNotificationDriver : MonoBehaviour
{
    /// <summary>
    /// 自己的引用
    /// </summary>
    public static PlayerMoveNotificationDriver Instance = null;

    /// <summary>
    /// Duplicates are allowed. An observer added twice receives each delta twice, and
    /// RemoveObserver removes one entry per call.
    /// </summary>
    private List<PlayerMoveObserver> m_List = new List<PlayerMoveObserver>();

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        m_List.Clear();
        Instance = null;
    }

    private Vector3 m_TargetLastPosition = Vector3.zero;
    void LateUpdate()
    {
        Model targetActor = Singleton<ModelManager>.Instance.GetMainPlayerModel();
        if (targetActor == null)
        {
            m_TargetLastPosition = Vector3.zero;
            return;
        }

        Transform targetTransform = targetActor.transform;
        // Zero means there is no baseline yet. It is reset whenever the player is missing, so the
        // first frame with a player produces a zero delta.
        if (m_TargetLastPosition == Vector3.zero)
        {
            m_TargetLastPosition = targetTransform.position;
        }

        Vector3 delta = targetTransform.position - m_TargetLastPosition;

        // Example: moving 0.04 per frame on x reaches 0.08 after two frames, which is not
        // reported. The third frame sends a 0.12 delta and moves the baseline.
        if (Mathf.Abs(delta.x) > 0.1f || Mathf.Abs(delta.y) > 0.1f || Mathf.Abs(delta.z) > 0.1f)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].UpdateDelta(delta);
            }
            m_TargetLastPosition = targetTransform.position;
        }
    }

    /// <summary>
    /// 给物体添加观察者以便获取位移的变化同步给它们
    /// </summary>
    /// <param name="observer"></param>
    public void AddObserver(PlayerMoveObserver observer)
    {
        m_List.Add(observer);
    }

    public void RemoveObserver(PlayerMoveObserver observer)
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            if (m_List[i] == observer)
            {
                m_List.RemoveAt(i);
                break;
            }
        }
    }
}
