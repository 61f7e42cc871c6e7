/*
 * Works like the plain input handle but for an LMDInputField. Lua gets its text and enabled state,
 * and Start forwards end-edit, value-change and per-character validation events to three optional
 * script functions. Each function is looked up when its event fires, so scripts may assign it
 * before or after Start. Clear disposes all three and drops them.
 */
using UnityEngine;
using SLua;
using UnityEngine.Events;
namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(UnityEngine.UI.InputField))]
    public class UILuaLMDInputHandle : UILuaControlHandle
    {
        UnityEngine.UI.LMDInputField _control;

        UnityEngine.UI.LMDInputField Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<UnityEngine.UI.LMDInputField>();
                }
                return _control;
            }
        }

        public LuaFunction OnSubmit { get; set; }

        public LuaFunction OnValueChanged { get; set; }

        public LuaFunction OnValidate { get; set; }

        public void SetInputEnabled(bool enabled)
        {
            Control.enabled = enabled;
        }

        public string Text
        {
            get { return Control.text; }
            set
            {
                Control.text = value;
            }
        }
        [DoNotToLua]
        public override void Start()
        {
            base.Start();
            Control.onEndEdit.AddListener(text =>
            {
                if (OnSubmit != null)
                {
                    OnSubmit.call(text);
                }
            });

            // On this field the change event is named onValueChange rather than onValueChanged.
            Control.onValueChange.AddListener(text =>
            {
                if (OnValueChanged != null)
                {
                    OnValueChanged.call(text);
                }
            });

            // The script receives only the current text, not the position or the typed character;
            // with no script function the typed character is kept.
            Control.onValidateInput = (text, charIndex, addedChar) =>
            {
                if (OnValidate != null)
                {
                    // The script returns the character code to insert (a Lua number), 0 to refuse.
                    return (char)System.Convert.ToInt32(OnValidate.call(text));
                }
                return addedChar;
            };
        }

        [DoNotToLua]
        public override void Clear()
        {
            base.Clear();
            // Each function is disposed before it is dropped, so a script must assign new ones
            // after Clear if it still wants the events.
            if (OnSubmit != null)
            {
                OnSubmit.Dispose();
                OnSubmit = null;
            }

            if (OnValueChanged != null)
            {
                OnValueChanged.Dispose();
                OnValueChanged = null;
            }

            if (OnValidate != null)
            {
                OnValidate.Dispose();
                OnValidate = null;
            }
        }
    }
}
