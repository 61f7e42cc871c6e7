/*
 * Once, in Start, passes sprite index 0 or 1 to the image handle, depending on whether the canvas
 * height is nearer minScreenSize or maxScreenSize.
 */
using UnityEngine;
using UnityEngine.UI;

using Framework;

[RequireComponent(typeof(UILuaImageHandle))]
public class FullScreenWrapper : MonoBehaviour
{
    public Vector2 minScreenSize = new Vector2(1280, 720);
    public Vector2 maxScreenSize = new Vector2(1280, 960);

    void Start()
    {
		UILuaImageHandle imageHandle = GetComponent<UILuaImageHandle>();
        if (imageHandle != null)
        {
            CanvasScaler cs = GetComponentInParent<CanvasScaler>();
            Vector2 sizeViewPort = cs.transform.GetComponent<RectTransform>().sizeDelta;
            // A height of 800 is 80 above 720 and 160 below 960, so it gives index 0; a height of
            // 900 gives 1; ties go to 0.
            if (sizeViewPort.y - minScreenSize.y <= maxScreenSize.y - sizeViewPort.y)
            {
				imageHandle.SetSprite(0);
            }
            else
            {
				imageHandle.SetSprite(1);
            }
        }
        else
        {
            Debug.LogError("has not found RawImageHandle Component");
        }
    }
}
