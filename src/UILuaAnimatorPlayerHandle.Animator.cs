using Framework;
using UnityEngine;

// Framework.UI: the namespace UILuaAnimatorPlayerHandle.cs imports; it holds no type of its own.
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
