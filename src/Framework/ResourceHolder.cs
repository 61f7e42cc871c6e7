/*
 * Keeps a reference-counted handle on one loaded asset bundle and its main asset, and lets a
 * coroutine wait on it. Unity calls MoveNext on a yielded enumerator each frame, and MoveNext
 * returns true until the loader sets IsDone, so `yield return holder` waits until the holder is
 * filled. When Release brings the count to zero or below, it flags the owning module dirty so that
 * the module's release sweep can unload the holder.
 */
using System.Collections;
using UnityEngine;

namespace Framework
{
    public class ResourceHolder : IEnumerator
    {
        public bool IsDone { get; set; }

        public AssetBundle Bundle { get; set; }

        public UnityEngine.Object Asset { get; set; }

        public ResourceHolder[] Dependencies { get; set; }

        public enum LoadState
        {
            PreLoading,
            Loading,
            Loaded,
            Destroyed,
        }
        public LoadState _loadState;

        /// <summary>
        /// The module is held weakly so a holder does not keep it alive. If the module is gone,
        /// Release only lowers the count.
        /// </summary>
        private System.WeakReference _module;
        private int _refCount;
        public int RefCount { get { return _refCount; } }
        public ResourceHolder(ResourceModule module)
        {
            _module = new System.WeakReference(module);
            _refCount = 0;
            IsDone = false;
        }

        public void Reatain()
        {
            ++_refCount;
        }

        public void Release()
        {
            --_refCount;
            if (_refCount <= 0)
            {
                var module = _module.Target as ResourceModule;
                if (module)
                    module.IsDirty = true;
            }
        }

        public T As<T>() where T : UnityEngine.Object
        {
            return (T)Asset;
        }

        public object Current
        {
            get
            {
                return Asset;
            }
        }

        public bool MoveNext()
        {
            return !IsDone;
        }

        public void Reset()
        {
        }
    }
}
