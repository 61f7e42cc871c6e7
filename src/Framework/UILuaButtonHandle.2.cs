using System.ComponentModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Framework
{
    /// <summary>
    /// Button bridged to Lua. The click and double-click handlers share one throttle and the
    /// pointer-down state.
    /// </summary>
    public class UILuaButtonHandle : UILuaControlHandle
    {
        public float ClickTimeInterval = 0.5f;
        public int m_SoundID = -1;

        /// <summary>
        /// Time.time of the last accepted or rejected click. Every press updates it, even one that
        /// was ignored.
        /// </summary>
        private float _lastClickTime = 0;
        private bool _pointDown = false;
        private SLua.LuaFunction _OnClick;
        private SLua.LuaFunction _OnDoubleClick;
        public SLua.LuaFunction OnClick
        {
            get
            {
                return _OnClick;
            }
            set
            {
                _OnClick = value;
                // Earlier listeners are removed first, so setting the property again replaces the
                // handler instead of adding a second one.
                GetComponent<Button>().onClick.RemoveAllListeners();
                GetComponent<Button>().onClick.AddListener(() =>
                {
                    // A click is dropped while the pointer is held or within ClickTimeInterval
                    // seconds of the previous press; with 0.5, a press at 1.2 s after one at 1.0 s
                    // is ignored.
                    if (!_pointDown && Time.time - _lastClickTime >= ClickTimeInterval)
                    {
                        UGUISoundButton uGUISoundButton = GetComponent<UGUISoundButton>();
                        if (uGUISoundButton != null)
                        {
                            uGUISoundButton.OnButtonClick();
                        }
                        // -1 means no sound for this button.
                        if (m_SoundID != -1)
                        {
                            UGUISoundSystem.Instance.PlaySound(m_SoundID);
                        }
                        _OnClick.call(gameObject);
                    }
                    // Set outside the if, so repeated fast taps keep pushing the window forward.
                    _lastClickTime = Time.time;
                });
            }
        }
        public SLua.LuaFunction OnDoubleClick
        {
            get
            {
                return _OnDoubleClick;
            }
            set
            {
                _OnDoubleClick = value;
                GetComponent<BetterDoubleClick.BetterButton>().onDoubleClick.RemoveAllListeners();
                GetComponent<BetterDoubleClick.BetterButton>().onDoubleClick.AddListener(() =>
                {
                    // Same throttle as the single click, so a double click right after a click is
                    // dropped.
                    if (!_pointDown && Time.time - _lastClickTime >= ClickTimeInterval)
                    {
                        UGUISoundButton uGUISoundButton = GetComponent<UGUISoundButton>();
                        if (uGUISoundButton != null)
                        {
                            uGUISoundButton.OnButtonClick();
                        }
                        if (m_SoundID != -1)
                        {
                            UGUISoundSystem.Instance.PlaySound(m_SoundID);
                        }
                        _OnDoubleClick.call(gameObject);
                    }
                    _lastClickTime = Time.time;
                });
            }
        }

        [DefaultValue(100)]
        public int CD
        {
            set
            {
                GetComponent<UIButtonCD>().CD = value;
            }
        }

        [DefaultValue("true")]
        public bool Interactable
        {
            set
            {
                GetComponent<Button>().interactable = value;
                // onOff is kept in step with the Button's interactable flag; SetButtonEnabled does
                // the same.
                onOff = value;
            }
            get
            {
                return GetComponent<Button>().interactable;
            }
        }

        [DefaultValue("true")]
        public bool RayCastRarget
        {
            set
            {
                GetComponent<Button>().image.raycastTarget = value;
            }
            get
            {
                return GetComponent<Button>().image.raycastTarget;
            }
        }
        public void SetImageButtonClicked()
        {
            GetComponent<UIImageButton>().RaiseCustomPointerClickEvent();
        }

        public void SetButtonEnabled(bool enabled)
        {
            GetComponent<Button>().interactable = enabled;
            onOff = enabled;
        }

        private SLua.LuaFunction _OnPointerUpHandler;
        public SLua.LuaFunction OnPointerUpHandler
        {
            get
            {
                return _OnPointerUpHandler;
            }
            set
            {
                _OnPointerUpHandler = value;
            }
        }

        private SLua.LuaFunction _OnPointerDownHandler;
        public SLua.LuaFunction OnPointerDownHandler
        {
            get
            {
                return _OnPointerDownHandler;
            }
            set
            {
                _OnPointerDownHandler = value;
            }
        }

        /// <summary>
        /// Sets _pointDown, which blocks click handling until OnPointerUp clears it.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            _pointDown = true;
            if (_OnPointerDownHandler != null)
                _OnPointerDownHandler.call(gameObject);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _pointDown = false;
            if (_OnPointerUpHandler != null)
                _OnPointerUpHandler.call(gameObject);
        }

        public void OnPointerDoubleClick(PointerEventData eventData)
        {
            // The held state is cleared before the click handler runs, so the throttle check is
            // not blocked by it.
            this._pointDown = false;

            // 也需要执行 UILuaButtonHandle 的单击事件
            this.ExeUIClickEvent();
        }
    }
}
