using UnityEngine;
using UnityEngine.UI;

namespace Framework
{
    public class UILuaContentSizeStrecher : UILuaControlHandle
    {
        public void ResetContentSize()
        {
            // Resizing only applies to a RectTransform; other transforms are left alone.
            if (transform is RectTransform)
            {
                (transform as RectTransform).ResetContentSize();
            }
        }
    }
}
