using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the Text on this object down from a number of seconds to 0, showing the whole seconds
/// left.
/// </summary>
public class TweenTextCountDown : UITweener
{
    public float from;
    private Text mText;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mText == null)
        {
            mText = GetComponent<Text>();
        }
        if (mText != null)
        {
            mText.text = Mathf.CeilToInt(from * (1f - factor)).ToString();
        }
    }

    static public TweenTextCountDown Begin(GameObject go, float seconds)
    {
        TweenTextCountDown comp = UITweener.Begin<TweenTextCountDown>(go, seconds);
        comp.from = seconds;
        // A linear count, whatever curve the component had.
        comp.animationCurve = null;
        comp.Sample(0f, false);
        return comp;
    }
}
