/*
 * Window animation hooks that call the given callback at once on open and close; subclasses can
 * override them to animate before calling it.
 */
using System;
using UnityEngine;

namespace Framework
{
    public class WindowAnimationBehaviour : MonoBehaviour
    {
        public virtual void OnOpen(Action callback)
        {
            callback.Invoke();
        }

        public virtual void OnClose(Action callback)
        {
            callback.Invoke();
        }
    }
}
