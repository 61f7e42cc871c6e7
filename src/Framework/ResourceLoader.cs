using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// A component that loads assets through the ResourceModule and holds them while it lives;
    /// its references are given back when it is destroyed, and a load that arrives after that is
    /// given back at once.
    /// </summary>
    public class ResourceLoader : MonoBehaviour
    {
        private readonly List<ResourceHolder> _holders = new List<ResourceHolder>();

        protected void LoadResource<T>(string path, Action<T> onLoad) where T : UnityEngine.Object
        {
            Driver.Query<ResourceModule>().LoadResourceHolder(path, true, holder =>
            {
                if (this == null)
                {
                    holder.Release();
                    return;
                }
                _holders.Add(holder);
                onLoad(holder.Asset as T);
            });
        }

        protected virtual void OnDestroy()
        {
            for (int i = 0; i < _holders.Count; ++i)
            {
                _holders[i].Release();
            }
            _holders.Clear();
        }
    }
}
