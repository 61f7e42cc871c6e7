/*
 * Plays and times UI animations: the two play methods restart a state through the Animator found
 * on Target, while animPlayTime works on mAnimator through the clips playing on layer 0.
 */
using Framework;
using Framework.UI;
using SLua;
using UnityEngine;

public partial class UILuaAnimatorPlayerHandle : UILuaControlHandle
{
    public void PlayAnimation()
    {
        Target.GetComponent<Animator>().Play("anim", -1, 0);
    }

    public void PlayAnimationByName(string animationName)
    {
        Target.GetComponent<Animator>().Play(animationName, -1, 0);
    }

    public float animPlayTime
    {
        get
        {
            if (mAnimator == null)
            {
                return 0;
            }

            foreach (var clip in mAnimator.GetCurrentAnimatorClipInfo(0))
            {
                if (clip.clip != null)
                {
                    return clip.clip.length;
                }
            }

            return 0;
        }
        set
        {
            if (mAnimator != null)
            {
                foreach (var clip in mAnimator.GetCurrentAnimatorClipInfo(0))
                {
                    if (clip.clip != null)
                    {
                        // For example, a 2-second clip with value 0.5 sets the speed parameter to
                        // 4. A value of 0 gives float infinity rather than an exception, and with
                        // several clips the last one written wins.
                        mAnimator.SetFloat("speed", clip.clip.length/value);
                    }
                }
            }
        }
    }
}
