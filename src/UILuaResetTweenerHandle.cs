using System.Linq;
using UnityEngine;
using Framework;

public class UILuaResetTweenerHandle : UILuaControlHandle
{
    /// <summary>
    /// reset all tweens in current transform (including child)
    /// </summary>
    public void ResetTweener()
    {
        // Target's own tweener is added again so it is reset even if the children search leaves it
        // out. A missing one is added as null and skipped below.
        var tweens = Target.GetComponentsInChildren<UITweener>().ToList();
        tweens.Add(Target.GetComponent<UITweener>()); //把自己也添加到里面去执行
        foreach (var tween in tweens)
        {
            if (tween != null)
                tween.ResetToBeginning();
        }
    }
}
