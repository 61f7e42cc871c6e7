/*
 * Lua-facing wrapper around a Button. Lua assigns LuaFunction callbacks for click, double click,
 * pointer down and pointer up, and this component forwards the matching Unity events to them.
 * Clicks are throttled by ClickTimeInterval, and pointer down plays a UI sound when m_SoundID is
 * positive. The double-click callback goes through a UIPointerDoubleClickHandler added when first
 * needed. Start hooks the button's onClick, and Clear disposes the click and double-click
 * functions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SLua;


namespace Framework
{
    [CustomLuaClass]
    [RequireComponent(typeof(Button))]
    public class UILuaButtonHandle : UILuaControlHandle, IPointerDownHandler, IPointerUpHandler
    {
        
        public int m_SoundID;
        public float ClickTimeInterval = 0.5f;  //按钮点击的时间间隔限制
        /// <summary>
        /// Starts at DateTime's default minimum, so the first click always passes the interval
        /// check.
        /// </summary>
        private DateTime m_LastClickTime;

        private Button _control;
        private UnityEngine.UI.Graphic _graphicCtrl;
        /// <summary>
        /// Fetched once and cached; RequireComponent keeps a Button on the object.
        /// </summary>
        private Button Control
        {
            get
            {
                if (_control == null)
                {
                    _control = GetComponent<Button>();
                }
                return _control;
            }
        }

        private UnityEngine.UI.Graphic GraphicCtrl
        {
            get
            {
                if (_graphicCtrl == null)
                {
                    _graphicCtrl = GetComponent<UnityEngine.UI.Graphic>();
                }
                return _graphicCtrl;
            }
        }

        //手动触发一次单击事件  
        public void SetImageButtonClicked()
        {
            UITableImageBtn btnImg = GetComponent<UITableImageBtn>();
            if (btnImg != null)
                btnImg.InvokeClick();
        }
        //设置启用
        public void SetButtonEnabled(bool enabled)
        {
            Control.enabled = enabled;
        }

        public LuaFunction OnClick { get; set; }

		[NonSerialized]
		private LuaFunction m_OnDoubleClick;

		public LuaFunction OnDoubleClick
		{
			get { 
				return m_OnDoubleClick;
			}
			// A non-null value makes sure a UIPointerDoubleClickHandler exists and points it at
			// OnPointerDoubleClick. Setting null leaves that handler in place, and
			// OnPointerDoubleClick then does nothing. The previous function is disposed only when
			// replaced by a different one, so assigning the same function again keeps it alive.
			set
			{
				if (value != null)
				{
					var onDoubleClick = gameObject.GetComponent<UIPointerDoubleClickHandler>();
					if (onDoubleClick == null)
					{
						onDoubleClick = gameObject.AddComponent<UIPointerDoubleClickHandler>();
					}
                    onDoubleClick.OnDoubleClick = OnPointerDoubleClick;
				}
				if (m_OnDoubleClick != null && m_OnDoubleClick != value)
					m_OnDoubleClick.Dispose();
				m_OnDoubleClick = value;
			}
		}

        UIButtonCoolDown m_CoolDown;
        //点击后间隔时间  设置后不可点击 显示灰色遮罩逐渐减少的图 伪冷却效果  如技能按钮点击后不可继续点击
        public int CD
        {
            // The cooldown component is looked up on first use; without one, setting CD has no
            // effect.
            set
            {
                if (m_CoolDown == null)
                    m_CoolDown = GetComponent<UIButtonCoolDown>();
                if(m_CoolDown != null)
                    m_CoolDown.SetCDCountDown(value);
            }
        }

        public bool Interactable
        {
            get { return Control.interactable; }
            set { Control.interactable = value; }
        }

        public bool RayCastRarget
        {
            get { return GraphicCtrl.raycastTarget; }
            set { GraphicCtrl.raycastTarget = value; }
        }

        [DoNotToLua]
		public override void Start()
		{
			base.Start();
            Control.onClick.AddListener(OnClickButton);
		}

        [DoNotToLua]
		public override void Clear()
		{
			base.Clear();
			if (OnClick != null)
			{
				OnClick.Dispose();
				OnClick = null;
			}
			if (m_OnDoubleClick != null)
			{
				m_OnDoubleClick.Dispose();
				m_OnDoubleClick = null;
			}
		}

        /// <summary>
        /// Example with ClickTimeInterval 0.5: clicks at 0.0, 0.3 and 0.6 seconds call OnClick at
        /// 0.0 and 0.6. A rejected click does not move m_LastClickTime. OnClick receives the
        /// GameObject's name.
        /// </summary>
        private void OnClickButton()
        {
            if ((DateTime.Now - m_LastClickTime).TotalSeconds < ClickTimeInterval)
            {
                return;
            }
            m_LastClickTime = DateTime.Now;
            if (OnClick != null)
            {
                OnClick.call(gameObject.name);
            }
        }

		/// <summary>
		/// The sound plays on every pointer down, whether or not a Lua handler is set and
		/// regardless of the click throttle.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			
			if (OnPointerDownHandler != null)
			{
				OnPointerDownHandler.call();
			}
			PlayUISound();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (OnPointerUpHandler != null)
			{
				OnPointerUpHandler.call();
			}
		}

        public void OnPointerDoubleClick(PointerEventData eventData)
        {
            if (OnDoubleClick != null)
            {
                OnDoubleClick.call(gameObject.name);
            }
        }

        /// <summary>
        /// IDs of 0 or below mean no sound.
        /// </summary>
        private void PlayUISound()
        {
            if (m_SoundID > 0)
            {
                Singleton<LuaBridge>.Instance.PlayUISound(m_SoundID);
            }
        }

        public LuaFunction OnPointerUpHandler { get; set; }
        public LuaFunction OnPointerDownHandler { get; set; }
    }
}
