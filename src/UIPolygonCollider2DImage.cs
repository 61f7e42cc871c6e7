/*
 * Counts a raycast hit on this image only inside the PolygonCollider2D on the same object, so an
 * irregular shape takes clicks only within its outline.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class UIPolygonCollider2DImage : UnityEngine.UI.Image
{
	private PolygonCollider2D m_PolygonCollider2D;

	private void Start()
	{
	    m_PolygonCollider2D = GetComponent<PolygonCollider2D>();
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        bool valid = false;
        if (eventCamera != null)
        {
            // With a camera, the screen point is converted to world space before the test; with no
            // camera, the screen point is tested as given.
            valid = m_PolygonCollider2D.OverlapPoint(eventCamera.ScreenToWorldPoint(screenPoint));
        }
        else
        {
            valid = m_PolygonCollider2D.OverlapPoint(screenPoint);
        }
        return valid;
    }

}
