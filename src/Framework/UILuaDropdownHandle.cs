/*
 * Wraps a Unity Dropdown so Lua scripts can fill its options, read or set the selected index, and
 * hear about selection changes. Start adds one listener that passes each new index to whatever
 * OnValueChanged function is set when the change happens. Clear disposes that function and drops
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SLua;

namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(Dropdown))]
    public class UILuaDropdownHandle : UILuaControlHandle
    {
        Dropdown _control;

        Dropdown Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<Dropdown>();
                }
                return _control;
            }
        }

        public string Options
        {
            set 
            { 
                // Each colon-separated piece becomes one option, so "Low:Mid:High" gives three
                // entries; text without a colon gives a single option.
                string[] options = value.Split(':');
                if(options.Length > 0)
                {
                    List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
                    for (int i = 0; i < options.Length; i++)
                    {
                        list.Add(new Dropdown.OptionData(options[i]));
                    }
                    // Assigning a new list replaces every earlier option rather than appending to
                    // them.
                    Control.options = list;
                }
            }
        }

        public int Value
        {
            get { return Control.value; }
            set { Control.value = value; }
        }

        public LuaFunction OnValueChanged {get;set;}

        [DoNotToLua]
        public override void Start()
        {
            base.Start();
            Control.onValueChanged.AddListener(index =>
            {
                if (OnValueChanged != null)
                {
                    OnValueChanged.call(index);
                }
            });
        }

        [DoNotToLua]
        public override void Clear()
        {
            base.Clear();
            if (OnValueChanged != null)
            {
                OnValueChanged.Dispose();
                OnValueChanged = null;
            }
        }
    }
}
