/*
 * Switches the same object's CanvasScaler to Expand match mode in Awake when Driver.IsIphoneX()
 * returns true.
 */
using UnityEngine;
using UnityEngine.UI;

using Framework;

public class IphoneXFullScreenWrapper : MonoBehaviour
{
    void Awake()
    {
        CanvasScaler cs = GetComponent<CanvasScaler>();
        if (Driver.IsIphoneX())
        {
            cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        }
    }
}
