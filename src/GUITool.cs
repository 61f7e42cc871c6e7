using UnityEngine;

/// <summary>
/// Builds and clears UI items under a parent.
/// </summary>
public static class GUITool
{
    /// <summary>
    /// An active copy of prefab under parent, keeping the prefab's local layout.
    /// </summary>
    public static GameObject CreateUI(GameObject prefab, Transform parent)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent, false);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Destroys every child of the container at once.
    /// </summary>
    public static void RecyleUI(RectTransform container)
    {
        for (int i = container.childCount - 1; i >= 0; --i)
        {
            Object.DestroyImmediate(container.GetChild(i).gameObject);
        }
    }
}
