/*
 * Each LateUpdate, turns this camera into a viewport framed by two world markers as seen through
 * `sourceCamera`. The marker screen points become a normalised rect, and the orthographic size
 * scales with that rect's height. The camera is disabled while `topLeft` is inactive.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;


	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Falls back to the main camera when no source camera is assigned.
		if( sourceCamera == null )
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if( topLeft.gameObject.activeInHierarchy )
			{
				Vector3 topLeftScreenPos = sourceCamera.WorldToScreenPoint( topLeft.position);
				Vector3 bottomRightScreenPos = sourceCamera.WorldToScreenPoint( bottomRight.position);
				
				// For example, on a 1000x800 screen with corners at (100,600) and (500,200), the
				// rect is x=0.1, y=0.25, w=0.4, h=0.5.
				Rect rect = new Rect(topLeftScreenPos.x / Screen.width, 
				                     bottomRightScreenPos.y / Screen.height,
				                     (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width,
				                     (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height );

				float halfSize = fullSize * rect.height;

				// Values are assigned only when they differ, avoiding redundant camera updates
				// every frame.
				if( rect != mCam.rect )
				{
					mCam.rect = rect;
				}

				if( mCam.orthographicSize != halfSize )
				{
					mCam.orthographicSize = halfSize;
				}
				
				mCam.enabled = true;
			}else
			{
				mCam.enabled = false;
			}

		}
	}
}
