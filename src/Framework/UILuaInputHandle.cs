/*
 * Lets Lua scripts drive a Unity InputField: its text, placeholder and enabled state are exposed.
 * Start connects the field's end-edit, value-change and per-character validation events to three
 * optional script functions. Each function is read when its event fires, so scripts may assign it
 * before or after Start. Clear disposes all three and drops them.
 */
using UnityEngine;
using SLua;
using UnityEngine.Events;
namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(UnityEngine.UI.InputField))]
    public class UILuaInputHandle : UILuaControlHandle
    {
        UnityEngine.UI.InputField _control;

        UnityEngine.UI.InputField Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<UnityEngine.UI.InputField>();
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

        public string PlaceholderText
        {
            set
            {
                // Writes to the Text component on the field's placeholder object.
                Control.placeholder.GetComponent<UnityEngine.UI.Text>().text = value;
            }
        }

        [DoNotToLua]
        public override void Start()
        {
            base.Start();
            // onEndEdit fires whenever editing ends, both on submit and when the field loses
            // focus.
            Control.onEndEdit.AddListener(text => 
            {
                if(OnSubmit != null)
                {
                    OnSubmit.call(text);
                }
            });

            Control.onValueChanged.AddListener(text =>
            {
                if (OnValueChanged != null)
                {
                    OnValueChanged.call(text);
                }
            });


            // Replacing onValidateInput leaves the decision on each typed character to this
            // delegate. The script gets only the current text, not the position or the typed
            // character. Without a script function the character is accepted unchanged.
            Control.onValidateInput = (text, charIndex, addedChar) =>
            {
                if(OnValidate != null)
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
