using UnityEngine;

/// <summary>
/// Debug overlay: the managed memory in use.
/// </summary>
public class DebugMemoryUI : MonoBehaviour
{
    public string Text { get; private set; }

    private void Update()
    {
        Text = string.Format("Mem:{0:F1}MB", System.GC.GetTotalMemory(false) / (1024f * 1024f));
    }
}
