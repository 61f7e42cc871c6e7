/*
 * Calls SetNativeSize on the sibling OverrideImage, which RequireComponent ensures exists, every
 * time this component is enabled. The lookup is cached after its first use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(OverrideImage))]
public class ResetImageNativeSizeOnEnable : MonoBehaviour
{
    OverrideImage image
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<OverrideImage>();
            }
            return _image;
        }
    }
    OverrideImage _image = null;

    void OnEnable()
    {
        image.SetNativeSize();
    }

}
