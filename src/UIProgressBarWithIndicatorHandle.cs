/*
 * Exposes the slider's value as Amount so Lua can read or set progress.
 */
using UnityEngine;
using UnityEngine.UI;
using Framework;

public partial class UIProgressBarWithIndicatorHandle : UILuaControlHandle
{
    public float Amount
    {
        get { return m_Slider.value; }
        set { m_Slider.value = value; }
    }
}
