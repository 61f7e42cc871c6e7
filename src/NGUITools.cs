using UnityEngine;

/// <summary>
/// The NGUI helpers the UI code calls.
/// </summary>
static public class NGUITools
{
    static public T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// The first enabled camera whose culling mask draws the layer, or null.
    /// </summary>
    static public Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        Camera[] cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; ++i)
        {
            if ((cameras[i].cullingMask & layerMask) != 0)
            {
                return cameras[i];
            }
        }
        return null;
    }
}
