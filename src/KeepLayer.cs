/*
 * Records a layer in Awake and writes it back at the end of the first frame, undoing any layer
 * change made to this object before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 需要保持Layer不能被改变的放这里. eg: UICamera, NGUIText, SpriteMask 的layer需要特殊处理
/// </summary>
public class KeepLayer : MonoBehaviour
{
    [Header("默认读取自身Layer")]
    public int layer = -1;

    void Awake()
    {
        // Any negative value means the object's own layer at Awake is used.
        if (layer < 0)
        {
            layer = gameObject.layer;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        gameObject.layer = layer;
    }
}
