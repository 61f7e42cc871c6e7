using System;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// A part of the game installed by the Driver from the components on its GameObject. The
    /// install and uninstall hooks do nothing by default and report done at once.
    /// </summary>
    public abstract class Module : MonoBehaviour
    {
        public Driver Driver { get; set; }

        public bool Running { get; set; }

        public Action OnInstalledEvent = () => { };

        public Action OnPrepareUnInstallEvent = () => { };

        public virtual void Create()
        {
        }

        public virtual void Destroy()
        {
        }

        public virtual void PrepareInstall()
        {
        }

        public virtual bool IsPrepareDone()
        {
            return true;
        }

        public virtual void Installing()
        {
        }

        public virtual bool IsInstallingDone()
        {
            return true;
        }

        public virtual void Installed()
        {
        }

        public virtual void PrepareUnInstall()
        {
        }

        public virtual void UnInstalling()
        {
        }

        public virtual void UnInstalled()
        {
        }

        public T Query<T>() where T : Module
        {
            return Driver.Query<T>();
        }
    }
}
