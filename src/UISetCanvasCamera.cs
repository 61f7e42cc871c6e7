/*
 * Sets this object's Canvas render mode and points the canvas at the UI camera singleton's camera,
 * optionally waiting one frame by yielding once from the Start coroutine.
 */
using UnityEngine;
using System.Collections;

public class UISetCanvasCamera : MonoBehaviour
{
    public RenderMode m_RenderMode = RenderMode.ScreenSpaceCamera;
    public bool m_DelayOneFrame = true;

    IEnumerator Start()
    {
        if (m_DelayOneFrame)
        {
            yield return null;
        }

        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = m_RenderMode;
        canvas.worldCamera = SingletonMonoBehaviour<UICamera>.Instance.Camera;
    }

    void Update()
    {

    }
}
