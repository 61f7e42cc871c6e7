/*
 * Drives a progress bar made of a background image and a fill image. For Filled images, Amount
 * sets fillAmount; for other types it resizes the fill to that fraction of a stored full width.
 * PlayProgressAnimation tweens Amount from its current value to a target in a coroutine on
 * unscaled time, then calls the finish callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIProgressBar : MonoBehaviour
{
	public OverrideImage m_ImageBackground;
	public OverrideImage m_ImageFill;
	private RectTransform _tranBackground;
	private RectTransform _tranFill;
	protected RectTransform m_TranBackground
	{
	    get
	    {
	        if (_tranBackground == null)
	        {
	            _tranBackground = m_ImageBackground.GetComponent<RectTransform>();
	        }

	        return _tranBackground;
	    }
	}
	protected RectTransform m_TranFill
	{
	    get
	    {
	        if (_tranFill == null)
	        {
	            _tranFill = m_ImageFill.GetComponent<RectTransform>();
	        }

	        return _tranFill;
	    }
	}
	[SerializeField][Range(0,1)]
	private float value;
    [SerializeField]
    private float m_ForgroundWidth = -1;

    private void Awake()
    {
        if (m_ForgroundWidth < 0)
        {
            m_ForgroundWidth = m_TranBackground.rect.width;
        }
    }

    private void Update()
    {
    }

    private float _amount = 0.0f;
	public float Amount
	{
		get
		{
			return _amount;
		}
		set
		{
            // Only the Filled path clamps to 0..1, and _amount keeps the raw value either way.
            if (m_ImageFill.type == Image.Type.Filled)
            {
                m_ImageFill.fillAmount = Mathf.Clamp01(value);
            }
            else
            {
                // A full width of 400 and a value of 0.25 make the fill 100 wide.
                float forgroundWidth = m_ForgroundWidth * value;
                m_TranFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, forgroundWidth);
                m_TranFill.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_TranFill.rect.height);
            }
			_amount = value;
		}
	}

    public void PlayProgressAnimation(float destVal, float maxTime, Action playFinish)
    {
        // Moving from 0.2 to 0.7 with maxTime 2 gives 0.5 * 2 = 1 second, which the next line caps
        // to 0.8.
        float duration = Mathf.Abs(destVal - Amount) * maxTime;
        duration = Math.Min(0.8f, duration);
        StartCoroutine(PlayAnimation(duration, destVal - Amount, playFinish));
    }

    IEnumerator PlayAnimation(float duration, float val, Action playFinish)
    {
        float timeAmount = 0f;
        float startProgressValue = Amount;
        while (timeAmount <= duration)
        {
            yield return new WaitForEndOfFrame();
            timeAmount += Time.unscaledDeltaTime;
            // With a zero duration, the first step gives timeAmount / 0 = infinity, which Min
            // turns into 1, so the bar jumps to the target after one frame.
            Amount = startProgressValue + (Math.Min(1, timeAmount / duration)) * val;
        }
        float destVal = startProgressValue + val;
        // Snaps to the exact target in case the last step stopped short.
        if (!Mathf.Approximately(Amount, destVal))
        {
            Amount = destVal;
        }
        playFinish();
    }
}
