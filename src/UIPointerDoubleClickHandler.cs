/*
 * Fires OnDoubleClick when two pointer clicks arrive within m_DoubleClickInterval seconds of each
 * other.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPointerDoubleClickHandler : MonoBehaviour, IPointerClickHandler
{
	public Action<PointerEventData> OnDoubleClick;
	private float m_LastClickTime;
	public float m_DoubleClickInterval = 0.5f;

    private void Start()
	{
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        float doubleClickInterval = eventData.clickTime - m_LastClickTime;

        if (doubleClickInterval <= m_DoubleClickInterval)
        {
            if (OnDoubleClick != null)
                OnDoubleClick(eventData);
        }
        // The time updates on every click, so three clicks 0.3 seconds apart fire on both the
        // second and the third.
        m_LastClickTime = eventData.clickTime;
    }
}
