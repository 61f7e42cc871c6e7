using UnityEngine;
using System.Collections;

/// <summary>
/// 获取摄像机里面的任意坐标点
/// </summary>
public class RandomPositionInCameraView : MonoBehaviour
{
    /// <summary>
    /// 作用到哪个物体上
    /// </summary>
    public GameObject m_Target;
    /// <summary>
    /// 是否循环执行
    /// </summary>
    public bool m_IsLoop = false;
    /// <summary>
    /// 如果重复执行，设置循环的间隔时间
    /// </summary>
    public float m_LoopTime = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so each re-enable restarts placement
        // from the beginning.
        StartCoroutine(Play());
    }


    IEnumerator Play()
    {
        if (m_Target==null)
        {
            m_Target = gameObject;
        }


        // The body always runs once, even when looping is off. m_IsLoop is checked after each
        // wait, so clearing it stops the loop after the current wait.
        do
        {
            Vector3 pos = SingletonMonoBehaviour<CameraManager>.Instance.GetRandomPositionInCameraView();
            // Keeps the target's own depth; only x and y come from the camera.
            pos.z = m_Target.transform.position.z;
            m_Target.transform.position = pos;
            yield return new WaitForSeconds(m_LoopTime);

        } while (m_IsLoop);
    }
}
