using Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Slider Amount passes to, set in the prefab.
/// </summary>
public partial class UIProgressBarWithIndicatorHandle : UILuaControlHandle
{
    [SerializeField]
    Slider m_Slider;
}
