using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Anchor")]
public class UIAnchor : MonoBehaviour
{
	public Camera m_TargetCamera;

	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center
	}
	
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	Transform mTrans;
	Animation mAnim;
	Rect mRect = new Rect();
	bool mStarted = false;


	void Awake ()
	{
		mTrans = transform;
		mAnim = GetComponent<Animation>();
	}

	void OnDestroy ()
	{
	}
	/// <summary>
	/// The anchor disables itself after its first run, so a screen change re-runs it by hand, but
	/// only once Start has run.
	/// </summary>
	void ScreenSizeChanged ()
	{
		if (mStarted && runOnlyOnce)
			Update();
	}

	void Start ()
	{
		// Falls back to the camera that renders this object's layer. Update reads the camera with
		// no null check.
		if( m_TargetCamera == null )
		{
			m_TargetCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		Update();
		mStarted = true;
	}


	/// <summary>
	/// Does nothing while an enabled Animation is playing, so the anchor does not fight the
	/// animation. The target is the chosen edge or corner of the camera's pixelRect, plus
	/// pixelOffset, plus relativeOffset times the rect size. For a 1280x720 rect with side Right
	/// and relativeOffset (-0.1, 0), that gives x = 1280 - 128 = 1152 and y = 360, a screen point
	/// the camera turns into the world position.
	/// </summary>
	void Update ()
	{
		if (mAnim != null && mAnim.enabled && mAnim.isPlaying) return;

		bool useCamera = true;
		// Calculate the new bounds
		mRect = m_TargetCamera.pixelRect;
		float cx = (mRect.xMin + mRect.xMax) * 0.5f;
		float cy = (mRect.yMin + mRect.yMax) * 0.5f;
		Vector3 v = new Vector3(cx, cy, 0f);
		
		if (side != Side.Center)
		{
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) v.x = mRect.xMax;
			else if (side == Side.Top || side == Side.Center || side == Side.Bottom) v.x = cx;
			else v.x = mRect.xMin;
			
			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft) v.y = mRect.yMax;
			else if (side == Side.Left || side == Side.Center || side == Side.Right) v.y = cy;
			else v.y = mRect.yMin;
		}


		float w = mRect.width;
		float h = mRect.height;
		
		v.x +=  pixelOffset.x + relativeOffset.x * w;
		v.y +=  pixelOffset.y + relativeOffset.y * h;
		
		if (useCamera)
		{
			if (m_TargetCamera.orthographic)
			{
				v.x = Mathf.Round(v.x);
				v.y = Mathf.Round(v.y);
			}

			v.z = m_TargetCamera.WorldToScreenPoint(mTrans.position).z;
			v = m_TargetCamera.ScreenToWorldPoint(v);
		}


		if (useCamera && m_TargetCamera.orthographic && mTrans.parent != null)
		{
			v = mTrans.parent.InverseTransformPoint(v);
			v.x = Mathf.RoundToInt(v.x);
			v.y = Mathf.RoundToInt(v.y);
			
			if (mTrans.localPosition != v)
			{
				mTrans.localPosition = v;
			}
		}
		else if (mTrans.position != v)
		{
			mTrans.position = v;
		}
			

		// Disables itself only in play mode, so in the editor the anchor keeps tracking.
		if (runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}
}
