using UnityEngine;

/// <summary>
/// Small helpers over the scene: finding objects and cameras, components added on demand, layers.
/// </summary>
public static class MyUnityTool
{
    /// <summary>
    /// The first transform of that name below root (depth first, inactive ones too), or null.
    /// </summary>
    public static Transform FindChild(Transform root, string name)
    {
        for (int i = 0; i < root.childCount; ++i)
        {
            Transform child = root.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The object's component of type T, added when it has none.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static void SetLayer(GameObject go, int layer, bool isRecursive = true)
    {
        go.layer = layer;
        if (isRecursive)
        {
            Transform transform = go.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                SetLayer(transform.GetChild(i).gameObject, layer, true);
            }
        }
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>
    /// The first camera whose culling mask draws the layer, or null.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera[] cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; ++i)
        {
            if ((cameras[i].cullingMask & mask) != 0)
            {
                return cameras[i];
            }
        }
        return null;
    }

    public static bool Approximately(float a, float b, float tolerance)
    {
        return Mathf.Abs(a - b) <= tolerance;
    }
}
