using UnityEngine;
using UnityEngine.Events;
using Framework;
using SLua;

public class UILoginAnimationBehaviour : UILuaControlHandle
{
    public bool animationForward = true;
    public float ClickTimeInterval = 0;
    public int m_SoundID = 0;
    public LuaFunction OnClick = null;
    /// <summary>
    /// Target is hidden when animationForward is true and shown when it is false.
    /// </summary>
    public void SetButtonAnimation()
    {
        if(animationForward == false)
            Target.SetActive(true);
        else
            Target.SetActive(false);
    }
}
