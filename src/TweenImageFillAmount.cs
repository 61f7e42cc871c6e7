/*
 * Sets the fill amount of the Image on its object by interpolating from to to with the tween
 * factor, and looks the Image up on the first update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens the fill amount of the Image on this object from from to to.
/// </summary>
public class TweenImageFillAmount : UITweener
{
    public float from = 1f;
    public float to = 0f;
    private Image mImage;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mImage == null)
        {
            mImage = GetComponent<Image>();
        }
        if (mImage != null)
        {
            mImage.fillAmount = Mathf.Lerp(from, to, factor);
        }
    }

    static public TweenImageFillAmount Begin(GameObject go, float duration, float from, float to)
    {
        TweenImageFillAmount comp = UITweener.Begin<TweenImageFillAmount>(go, duration);
        comp.from = from;
        comp.to = to;
        // A zero or negative duration applies the end value at once and stops the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
