/*
 * A progress bar with an indicator that UpdateIndicatorPosition moves along local x by the fill's
 * current width, and a switch for the indicator's tweener.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIProgressBarWithIndicator : UIProgressBar {
    public Transform indicator;
    [SerializeField] private UITweener animTweener;

    public void UpdateIndicatorPosition()
    {
        indicator.localPosition = Vector3.right*m_TranFill.rect.width;
    }

    public void EnableIndicatorAnimation(bool enable)
    {
        animTweener.enabled = enable;
    }
}
