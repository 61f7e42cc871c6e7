using System.Collections;
using UnityEngine;

/// <summary>
/// The battle scene's camera: what follows it, its zoom (orthographic size, tweened), and the
/// part of the map it shows.
/// </summary>
public class CameraManager : SingletonMonoBehaviour<CameraManager>
{
    public Camera m_SceneCamera;

    private IEnumerator m_SizeTween;

    /// <summary>
    /// The serialized camera, or else the first camera that draws the scene layer.
    /// </summary>
    public Camera SceneCamera
    {
        get
        {
            if (m_SceneCamera == null)
            {
                m_SceneCamera = MyUnityTool.FindCameraForLayer(Setting.LYAER_SCENE);
            }
            return m_SceneCamera;
        }
    }

    /// <summary>
    /// Hangs the camera under parent (null: the scene root), keeping its world position; with
    /// isCenter the camera moves over the parent's origin, keeping its depth.
    /// </summary>
    public void SetSceneCameraParent(Transform parent, bool isCenter)
    {
        Transform cameraTran = SceneCamera.transform;
        cameraTran.SetParent(parent);
        if (isCenter)
        {
            cameraTran.localPosition = new Vector3(0, 0, cameraTran.localPosition.z);
        }
    }

    /// <summary>
    /// Zooms to size over duration seconds; a new call replaces a zoom still running.
    /// </summary>
    public void SetSceneCameraOrthographicSize(float duration, float size)
    {
        if (m_SizeTween != null)
        {
            StopCoroutine(m_SizeTween);
        }
        m_SizeTween = TweenOrthographicSize(duration, size);
        StartCoroutine(m_SizeTween);
    }

    private IEnumerator TweenOrthographicSize(float duration, float size)
    {
        Camera cam = SceneCamera;
        float from = cam.orthographicSize;
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            cam.orthographicSize = Mathf.Lerp(from, size, time / duration);
            yield return null;
        }
        cam.orthographicSize = size;
        m_SizeTween = null;
    }

    public Vector3 GetSceneCameraPosition()
    {
        return SceneCamera.transform.position;
    }

    /// <summary>
    /// The world rectangle the orthographic camera shows, centred on it.
    /// </summary>
    public Rect GetSceneCameraViewRect()
    {
        Camera cam = SceneCamera;
        float height = cam.orthographicSize * 2;
        float width = height * cam.aspect;
        Vector3 pos = cam.transform.position;
        return new Rect(pos.x - width / 2, pos.y - height / 2, width, height);
    }

    /// <summary>
    /// A random point of the view rectangle, at depth 0.
    /// </summary>
    public Vector3 GetRandomPositionInCameraView()
    {
        Rect rect = GetSceneCameraViewRect();
        return new Vector3(Random.Range(rect.xMin, rect.xMax), Random.Range(rect.yMin, rect.yMax), 0);
    }
}
