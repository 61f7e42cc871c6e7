using Framework;
using UnityEngine;
using UnityEngine.UI;

// Framework.UI: the namespace these handles' files import; it holds no type of its own.
namespace Framework.UI
{
}

/// <summary>
/// The Animator the handle reads clip lengths from and sets the speed of: the one on Target.
/// </summary>
public partial class UILuaAnimatorPlayerHandle : UILuaControlHandle
{
    Animator mAnimator
    {
        get { return Target.GetComponent<Animator>(); }
    }
}

/// <summary>
/// The Slider Amount passes to, set in the prefab.
/// </summary>
public partial class UIProgressBarWithIndicatorHandle : UILuaControlHandle
{
    [SerializeField]
    Slider m_Slider;
}
