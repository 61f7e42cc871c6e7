/*
 * Forwards pointer-down and pointer-up events on this UI object to two optional Lua functions,
 * without passing the event data along. Clear disposes both functions and drops them, so events
 * reach no script until new ones are assigned.
 */
using UnityEngine;
using SLua;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Framework
{
    [CustomLuaClass]
    public class UILuaPointerHandle : UILuaControlHandle, IPointerDownHandler, IPointerUpHandler
    {
        public LuaFunction OnPointerDownHandler { get; set; }
        public LuaFunction OnPointerUpHandler { get; set; }


        [DoNotToLua]
        public override void Start()
        {
            base.Start();
        }

        [DoNotToLua]
        public override void Clear()
        {
            base.Clear();
            if (OnPointerDownHandler != null)
            {
                OnPointerDownHandler.Dispose();
                OnPointerDownHandler = null;
            }

            if (OnPointerUpHandler != null)
            {
                OnPointerUpHandler.Dispose();
                OnPointerUpHandler = null;
            }
        }


        /// <summary>
        /// The event system calls this through IPointerDownHandler; nothing happens unless a script
        /// function is set.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (OnPointerDownHandler != null)
            {
                this.OnPointerDownHandler.call();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPointerUpHandler != null)
            {
                this.OnPointerUpHandler.call();
            }
        }
    }
}
