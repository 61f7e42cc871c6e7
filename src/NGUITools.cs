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
}
