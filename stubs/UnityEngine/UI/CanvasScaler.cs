// Stand-in for UnityEngine.UI.CanvasScaler: the canvas scale factor from the screen size and the reference resolution.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public partial class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink,
        }

        [SerializeField]
        private ScaleMode m_UiScaleMode;
        [SerializeField]
        private float m_ScaleFactor = 1;
        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField]
        private ScreenMatchMode m_ScreenMatchMode;
        [SerializeField]
        private float m_MatchWidthOrHeight;

        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        protected override void OnDisable()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas != null)
                canvas.scaleFactor = 1;
            base.OnDisable();
        }

        private void Update()
        {
            Handle();
        }

        /// <summary>As Unity's: constant, or the screen against the reference (log-lerped width/height, or min/max of the ratios).</summary>
        private void Handle()
        {
            var canvas = GetComponent<Canvas>();
            // Any parent stops the scaling here, while Unity only skips canvases that are not root
            // canvases, so a canvas under a plain GameObject is scaled there but not in this stub.
            if (canvas == null || transform.parent != null)
                return;
            float scale = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float rx = Screen.width / m_ReferenceResolution.x, ry = Screen.height / m_ReferenceResolution.y;
                if (m_ScreenMatchMode == ScreenMatchMode.Expand)
                    scale = Mathf.Min(rx, ry);
                else if (m_ScreenMatchMode == ScreenMatchMode.Shrink)
                    scale = Mathf.Max(rx, ry);
                else
                    scale = (float)System.Math.Pow(2, Mathf.Lerp((float)System.Math.Log(rx, 2), (float)System.Math.Log(ry, 2), m_MatchWidthOrHeight));
            }
            canvas.scaleFactor = scale;
        }
    }
}
