// Stand-in for the UI side of UnityEngine: Canvas, RenderMode, CanvasGroup, ICanvasRaycastFilter, RectTransformUtility (and an empty Camera declaration).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }

    /// <summary>Declared here for the UI signatures; its members live with the rendering stand-in.</summary>
    public partial class Camera : Behaviour
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>A root canvas not in world space covers the screen: its rect is the screen size divided by scaleFactor, scaled back up, centred on the screen (screen = world for the UI).</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        private RenderMode m_RenderMode;
        private float m_ScaleFactor = 1;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; UpdateRootRect(); }
        }

        public Camera worldCamera { get; set; }

        public int sortingOrder { get; set; }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; UpdateRootRect(); }
        }

        private void UpdateRootRect()
        {
            var rt = transform as RectTransform;
            if (m_RenderMode == RenderMode.WorldSpace || rt == null || rt.parent != null)
                return;
            var screen = new Vector2(Screen.width, Screen.height);
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = screen / m_ScaleFactor;
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.localPosition = screen / 2;
        }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public sealed partial class RectTransformUtility
    {
        /// <summary>Cameras are not modelled: the screen point is taken as a world point, dropped onto the rect's plane along z.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            var local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }
    }
}
