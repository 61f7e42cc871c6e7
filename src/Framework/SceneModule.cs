/*
 * Loads a scene by name, passing first through the "Loading" scene and reporting progress as
 * (done, fraction) until it reports (true, 1). In bundle mode it holds one reference on the
 * "scene/" bundle until the next load or PrepareUnInstall.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Framework.Extend;

namespace Framework
{
    public class SceneModule : Module
    {
        public override void PrepareUnInstall()
        {
            if(_lastSceneHolder != null)
            {
                _lastSceneHolder.Release();
                _lastSceneHolder = null;
            }
        }
        private ResourceHolder _lastSceneHolder;
        private System.Collections.IEnumerator CoLoadScene(string name, System.Action<bool, float> progress)
        {
            progress(false, 0);

            // The old holder is released only after switching to "Loading", so its bundle is
            // unloaded after the scene using it has gone.
            SceneManager.LoadScene("Loading");
            if(_lastSceneHolder != null)
            {
                _lastSceneHolder.Release();
                _lastSceneHolder = null;
            }

            yield return null;

            // Runs a frame after the switch so that the old scene's assets are no longer
            // referenced.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            yield return null;
            // The scene bundle must be loaded before LoadSceneAsync can find the scene by name.
            // Outside bundle mode the scene is taken from the build's scenes.
            if (Driver.Config._localAssetBundleMode)
            {
                _lastSceneHolder = Query<ResourceModule>().LoadResourceHolder("scene/" + name) ;
                yield return _lastSceneHolder;
            }

            var request = SceneManager.LoadSceneAsync(name);
            while (!request.isDone)
            {
                // Reports the async operation's progress once per frame.
                progress(false, request.progress);
                yield return null;
            }
            yield return null;

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            yield return null;
            progress(true, 1);
        }

        public void LoadScene(string name, System.Action<bool, float> progress)
        {
            StartCoroutine(CoLoadScene(name, progress));
        }
    }
}
