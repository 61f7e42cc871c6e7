// Stand-in for UnityEngine.UI.InputField (and the IMGUI Event it reads keys from): text, label, validation, onValueChanged, onEndEdit.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Only a typed character: '\n' is Return, '\b' Backspace.</summary>
    public sealed partial class Event
    {
        public char character;

        /// <summary>"return" and "backspace" by name, else the key's one character ("a", "1"...).</summary>
        public static Event KeyboardEvent(string key)
        {
            var c = key == "return" ? '\n' : key == "backspace" ? '\b' : key[0];
            return new Event { character = c };
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Input arrives as Unity delivers it: a pointer click (OnPointerClick) or ActivateInputField() focuses it,
    /// ProcessEvent(Event.KeyboardEvent(...)) types a character (through onValidateInput, then onValueChanged),
    /// Return or DeactivateInputField() ends the edit and raises onEndEdit. Setting text raises onValueChanged.
    /// </summary>
    public partial class InputField : Selectable, IPointerClickHandler
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public partial class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public partial class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected Text m_TextComponent;
        [SerializeField]
        protected Graphic m_Placeholder;
        [SerializeField]
        protected string m_Text = "";
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        private bool m_AllowInput;

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }

        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public OnValidateInput onValidateInput { get; set; }

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
                UpdateLabel();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public void ActivateInputField()
        {
            if (m_TextComponent == null || !IsActive() || !IsInteractable())
                return;
            m_AllowInput = true;
        }

        /// <summary>Ends the edit: onEndEdit with the text when it was focused and interactable.</summary>
        public void DeactivateInputField()
        {
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            UpdateLabel();
            if (m_TextComponent != null && IsInteractable())
                m_OnEndEdit.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                ActivateInputField();
        }

        /// <summary>One key while focused: Return ends the edit, Backspace deletes the last character, others are appended.</summary>
        public void ProcessEvent(Event e)
        {
            if (!m_AllowInput)
                return;
            if (e.character == '\n' || e.character == '\r')
                DeactivateInputField();
            else if (e.character == '\b')
            {
                if (m_Text.Length > 0)
                    text = m_Text.Substring(0, m_Text.Length - 1);
            }
            else
                Append(e.character);
        }

        protected virtual void Append(char input)
        {
            if (onValidateInput != null)
                input = onValidateInput(m_Text, m_Text.Length, input);
            if (input == 0)
                return;
            text = m_Text + input;
        }

        /// <summary>The label shows the text; the placeholder shows while the text is empty.</summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }
    }
}
