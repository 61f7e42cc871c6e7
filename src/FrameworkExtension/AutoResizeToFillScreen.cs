/*
 * On Start, resizes this RectTransform around its centre anchor so the design size `_size` covers
 * the scaler's rect, keeping the aspect ratio. One axis matches the screen and the other
 * overflows. Nothing happens when `_scaler` is unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FrameworkExtension
{
	public class AutoResizeToFillScreen : MonoBehaviour
	{
		public Vector2 _size;
		public CanvasScaler _scaler;

		public void Start ()
		{
			if( _scaler == null )
			{
				return;
			}

			RectTransform rectTransform = transform as RectTransform;
			Vector2 size = _size;
			Vector2 screenSize = ( _scaler.transform as RectTransform ).sizeDelta;

			rectTransform.anchorMax = new Vector2( 0.5f, 0.5f );
			rectTransform.anchorMin = new Vector2( 0.5f, 0.5f );

			// Wider than the screen means matching height. For example, 1000x500 on 800x600 gives
			// 2 > 1.33, so x becomes 1000*1.2 = 1200 and y becomes 600.
			if( size.x / size.y > screenSize.x / screenSize.y )
			{
				size.x *= screenSize.y / size.y;
				size.y = screenSize.y;
			}
			else
			{
				size.y *= screenSize.x / size.x;
				size.x = screenSize.x;
			}

			rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, size.x );
			rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, size.y );
		}
	}
}
