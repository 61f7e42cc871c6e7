/*
 * Scales a target on press and release, using this tweener's curve, delay and duration as
 * settings. Awake defaults the target to this object and ensures it has a TweenScale. Pointer down
 * tweens the target to `m_PressedScale`, and pointer up tweens it back to `m_NormalScale`.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonTweenScalePlayer : UITweener , IPointerDownHandler, IPointerUpHandler
{
	private TweenScale m_TweenScale;
	[SerializeField]
	public GameObject m_TweenTarget;
	public Vector3 m_NormalScale = Vector3.one;
	public Vector3 m_PressedScale = Vector3.one;

	private Vector3 from = Vector3.one;
	private Vector3 to = Vector3.one;

	void Awake ()
	{
		if (m_TweenTarget == null)
		{
			m_TweenTarget = this.gameObject;
		}
		
		m_TweenScale = NGUITools.AddMissingComponent<TweenScale>(m_TweenTarget);

	}

	void Update () 
	{
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// The curve and delay are copied onto the target's TweenScale each time, so inspector
		// changes take effect on the next press.
		m_TweenScale.animationCurve = animationCurve;
		m_TweenScale.delay = delay;
		TweenScale.Begin ( m_TweenTarget, duration, m_PressedScale );
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_TweenScale.animationCurve = animationCurve;
		m_TweenScale.delay = delay;
		TweenScale.Begin ( m_TweenTarget, duration, m_NormalScale );
	}
}
