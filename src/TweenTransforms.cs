using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// a Component with some transforms(two or more) to do local movment tween
/// </summary>
[ExecuteInEditMode]
public class TweenTransforms : UITweener
{
    public List<Transform> m_ListNode = new List<Transform>();

    static public TweenTransforms Begin(GameObject go, float duration)
    {
        TweenTransforms comp = UITweener.Begin<TweenTransforms>(go, duration);
        // Reset before playing so a tween that already ran starts again from its first frame
        // instead of staying at its end value.
        comp.ResetToBeginning();
        comp.PlayForward();
        return comp;
    }

    /// <summary>Moves along the nodes' local positions: the factor runs from the first node to the last.</summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        float place = factor * (m_ListNode.Count - 1);
        int index = Mathf.FloorToInt(Mathf.Clamp(place, 0, m_ListNode.Count - 2));
        transform.localPosition = Vector3.Lerp(m_ListNode[index].localPosition, m_ListNode[index + 1].localPosition, place - index);
    }
}
