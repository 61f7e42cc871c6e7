using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Holds the bundle list the ResourceModule settled on, patched or packaged, while installed.
    /// </summary>
    public class PatchModule : Module
    {
        public AssetBundleManifest Manifest { get; private set; }

        public void InitializePatchs(AssetBundleManifest manifest)
        {
            Manifest = manifest;
        }

        public void ReleasePatchs()
        {
            Manifest = null;
        }
    }
}
