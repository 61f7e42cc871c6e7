using UnityEngine;

/// <summary>
/// Replays the tweens of a group (this object and its children) from their start.
/// </summary>
public class TweenPlayer : MonoBehaviour
{
    public void ResetToBeginning()
    {
        UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tweens.Length; ++i)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }
    }
}
