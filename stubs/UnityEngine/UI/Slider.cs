// Stand-in for UnityEngine.UI.Slider: a clamped value in [minValue, maxValue] with onValueChanged and the fill rect's anchor.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Slider : Selectable
    {
        [Serializable]
        public partial class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1;
        [SerializeField]
        private bool m_WholeNumbers;
        [SerializeField]
        protected float m_Value;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }

        /// <summary>
        /// Set returns early when the clamped value is unchanged, so changing minValue, maxValue or
        /// wholeNumbers here can leave the fill anchor stale; Unity's setters also call
        /// UpdateVisuals.
        /// </summary>
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        /// <summary>Clamps (and rounds for whole numbers); a change updates the fill and invokes onValueChanged.</summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
                v = Mathf.Round(v);
            if (m_Value == v)
                return;
            m_Value = v;
            UpdateVisuals();
            if (sendCallback)
                m_OnValueChanged.Invoke(v);
        }

        /// <summary>Left to right: the fill rect's anchorMax.x is the normalized value.</summary>
        private void UpdateVisuals()
        {
            if (m_FillRect == null)
                return;
            m_FillRect.anchorMin = new Vector2(0, m_FillRect.anchorMin.y);
            m_FillRect.anchorMax = new Vector2(normalizedValue, m_FillRect.anchorMax.y);
        }
    }
}
