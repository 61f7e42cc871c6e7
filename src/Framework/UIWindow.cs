using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// A window's root: loads the assets its handles ask for and keeps them loaded until the
    /// window is destroyed.
    /// </summary>
    public partial class UIWindow : MonoBehaviour
    {
        List<ResourceHolder> _holders = new List<ResourceHolder>();
        bool _destroyed;

        /// <summary>
        /// Loads the asset at path and hands it to callback (null when it is not a T); a load that
        /// ends after the window is gone is released and not handed on.
        /// </summary>
        public void LoadObject<T>(string path, Action<T> callback) where T : UnityEngine.Object
        {
            Driver.Query<ResourceModule>().LoadResourceHolder(path, true, holder =>
            {
                if (_destroyed)
                {
                    holder.Release();
                    return;
                }
                _holders.Add(holder);
                callback(holder.Asset as T);
            });
        }

        protected virtual void OnDestroy()
        {
            _destroyed = true;
            foreach (ResourceHolder holder in _holders)
            {
                holder.Release();
            }
            _holders.Clear();
        }
    }
}
