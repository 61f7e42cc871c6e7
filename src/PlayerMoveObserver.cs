using UnityEngine;

/// <summary>
/// 这个类是作为推拉结构里面的观察者，可以获取来自
/// 移动位置的驱动器PlayerMoveNotificationDriver提供的
/// 最新的移动数据并通过UpdateDelta方法同步给自己
/// </summary>
public class PlayerMoveObserver : MonoBehaviour
{
    // Use this for initialization
    protected virtual void Start()
    {
        // Registration happens in Start, after every Awake in the scene, so a driver in the same
        // scene is already set. Without a driver this observer never receives deltas.
        if (PlayerMoveNotificationDriver.Instance != null)
        {
            PlayerMoveNotificationDriver.Instance.AddObserver(this);
        }
        else
        {
            Debug.LogError("SceneBgScrollDriver.Instance is null");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Subclasses that override this must call base.OnDestroy, or the driver keeps calling a
    /// destroyed object.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (PlayerMoveNotificationDriver.Instance != null)
        {
            PlayerMoveNotificationDriver.Instance.RemoveObserver(this);
        }
    }

    /// <summary>
    /// 提供最新的移动数据
    /// </summary>
    /// <param name="delta"></param>
    public virtual void UpdateDelta(Vector3 delta)
    {

    }
}
