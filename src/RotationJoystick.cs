/*
 * Turns pointer presses and drags into a steering value of -1, 0 or 1. The knob follows a curve:
 * the pointer's x is clamped to the region's horizontal span from Start and y comes from the
 * Path2DCurve at that x. Its relative x in the region is compared with m_RotateThreshold; release
 * snaps the knob back and reports 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Framework;

public class RotationJoystick : MonoBehaviour,
IPointerDownHandler, 
IPointerUpHandler,
IDragHandler
{
	public Transform m_Region;
	public Transform m_Joystick;    
	public float     m_RotateThreshold = 0.5f;
	public Action<int> m_RotationAction;

	private Vector3 m_JoystickOriginalPos = Vector3.zero;
	private Path2DCurve m_PathCurve;
	private RenderMode m_RenderMode;
	private Rect m_RegionRect;
	private float m_MinPosX;
	private float m_MaxPosX;

	void Start () 
	{
		m_RenderMode = GetComponentInParent<Canvas> ().renderMode;
		m_PathCurve = GetComponent<Path2DCurve> ();
		Graphic graphic = m_Region.GetComponent<Graphic> ();
		m_RegionRect = graphic.GetPixelAdjustedRect();
		Vector2 centerPos = m_Region.transform.position;
		// A region centre x of 400 with a rect x range of -100 to 100 gives a span of 300 to 500.
		m_MinPosX = centerPos.x + m_RegionRect.xMin;
		m_MaxPosX = centerPos.x + m_RegionRect.xMax;
		m_JoystickOriginalPos = m_Joystick.localPosition;
	}

	void Update () 
	{
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		OnDrag (eventData);
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		m_Joystick.localPosition = m_JoystickOriginalPos;
		if (m_RotationAction != null) {
			m_RotationAction (0);
		}
	}

	public void OnDrag (PointerEventData eventData)
	{
		Vector2 pos = GetInterpolationPosition (eventData);
		m_Joystick.position = pos;	
		// With that span, x 450 gives 0.75, above the default 0.5, so 1 is reported.
		float xPercent = (pos.x - m_MinPosX) / m_RegionRect.width;
		if (m_RotationAction != null) {
			if (xPercent == m_RotateThreshold) {
				m_RotationAction (0);
			} else if (xPercent < m_RotateThreshold) {
				m_RotationAction (-1);
			}else {
				m_RotationAction (1);
			}
		}
	}

	Vector2 GetInterpolationPosition(PointerEventData eventData)
	{
		Vector2 pos = GetTouchPosition (eventData);
		pos.x = Mathf.Clamp (pos.x, m_MinPosX, m_MaxPosX);
		pos.y = m_PathCurve.GetPosY (pos.x);
		return pos;
	}

	Vector2 GetTouchPosition(PointerEventData eventData)
	{
		Vector2 pos = Vector2.zero;
		if (m_RenderMode == RenderMode.ScreenSpaceOverlay) {
			pos = eventData.position;
		}else {
			// With a camera-based canvas the screen point is converted to world space to match
			// transform positions.
			pos = eventData.pressEventCamera.ScreenToWorldPoint(eventData.position);
		}
		return pos;
	}
}
