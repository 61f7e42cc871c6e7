/*
 * Loads asset bundles through a shared task queue served by eight coroutines. It caches one
 * reference-counted ResourceHolder per lower-cased path and unloads holders whose count has
 * dropped to zero. PrepareInstall starts InitCoLoadingLoop; in bundle mode this picks a manifest,
 * from the patch cache or the streaming package, and builds name mappings. It then preloads the
 * configured resources before marking the module initialized, and until then Load refuses requests
 * that are not preloads. Load registers a holder, loads its manifest dependencies recursively and
 * queues a Task. A loading coroutine takes the first task whose dependencies are done and fills
 * the holder through the task callback. Release sets IsDirty, which wakes CoCheckRelease to unload
 * unreferenced holders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Framework
{
    public class ResourceModule :Module
    {
        /// <summary>
        /// Each loop waits for its current bundle before taking another task, so at most this many
        /// bundle loads run at once.
        /// </summary>
        private const int m_LoadingCoroutineCount = 8;

        /// <summary>
        /// Keyed by the lower-cased path without the "__" suffix. A holder stays here until
        /// CoCheckRelease or UnInstalled removes it, even after a failed load.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, ResourceHolder> _cacheResources = new Dictionary<string, ResourceHolder>();

        /// <summary>
        /// Tasks are kept in request order, but a loop may take a later task when earlier ones
        /// still wait on dependencies.
        /// </summary>
        [NonSerialized]
        private LinkedList<ResourceModule.Task> _taskQueue = new LinkedList<ResourceModule.Task>();

        /// <summary>
        /// Set by ResourceHolder.Release and by CoLoadAssetBundle, and cleared by CoCheckRelease
        /// before it sweeps.
        /// </summary>
        public bool IsDirty { get; set; }

        private bool Initialized { get; set; }

        public AssetBundleManifest Manifest { get; private set; }

        /// <summary>
        /// Each entry pins one reference on its holder. Keys are stored as given, not lower-cased,
        /// so UnPreloadResources must use the same spelling.
        /// </summary>
        private Dictionary<string, ResourceHolder> PreloadList { get; set; }

        /// <summary>
        /// Kept so that StopLoadingLoop can stop exactly the coroutines that StartLoadingLoop
        /// started.
        /// </summary>
        List<System.Collections.IEnumerator> m_ListCoLoadingLoop = new List<IEnumerator>();

        /// <summary>
        /// A path listed twice in the config is loaded once. The preload flag lets Load run before
        /// Initialized is set. The loop polls once a frame until every preload holder is done, then
        /// calls back.
        /// </summary>
        private System.Collections.IEnumerator CoPreload(System.Action callback)
        {
            PreloadList = new Dictionary<string, ResourceHolder>();
            for (int i = 0; i < Driver.Config._preloadResources.Length; ++i)
            {
                var path = Driver.Config._preloadResources[i];
                if (!PreloadList.ContainsKey(path))
                    PreloadList.Add(path, Load(path, false, true));
            }
            while(true)
            {
                bool done = true;
                var enumerator = PreloadList.GetEnumerator();
                while(enumerator.MoveNext())
                {
                    if(!enumerator.Current.Value.IsDone)
                    {
                        done = false;
                        break;
                    }
                }
                if (done)
                    break;
                yield return null;
            }
            callback();
        }

        /// <summary>
        /// Maps a name without its "__" suffix to the full bundle name in the manifest, and
        /// Real2NormalMapping maps the other way. For example, "ui/main" maps to "ui/main__ab12".
        /// Both are built only in bundle mode.
        /// </summary>
        Dictionary<string, string> Normal2RealMapping { get; set; }
        Dictionary<string, string> Real2NormalMapping { get; set; }

        /// <summary>
        /// arg must be an Action. Outside bundle mode, this goes straight to preloading.
        /// </summary>
        private System.Collections.IEnumerator InitCoLoadingLoop(object arg)
        {
            var callback = (Action)arg;
            if (Driver.Instance.Config._localAssetBundleMode)
            {
                AssetBundleManifest packageManifest = null;
                // load package manifest
                {
                    // The package manifest is read from the streaming list file. Its bundle is
                    // unloaded with false so that the loaded manifest object stays usable.
                    var www = new WWW(Setting.StreamingListFilePath);
                    yield return www;

                    packageManifest = www.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    www.assetBundle.Unload(false);
                    www.Dispose();
                    www = null;
                }

                // With a patch module present, the manifest cached on disk is preferred when its
                // file exists.
                var patchModule = Query<PatchModule>();
                if (patchModule)
                {
                    try
                    {
                        if (System.IO.File.Exists(Setting.CacheListFilePath))
                        {
                            var bundle = AssetBundle.LoadFromMemory(System.IO.File.ReadAllBytes(Setting.CacheListFilePath));
                            Manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

                            bundle.Unload(false);
                        }
                        
                        // check integrity
                        if (Manifest != null)
                        {
                            // Every bundle that the cached manifest lists but the package lacks
                            // must exist under CacheBundleRoot. If any is missing, the cached list
                            // is deleted, the package manifest is used, and the driver is told
                            // that the resource check failed.
                            var bundles = Manifest.GetAllAssetBundles();
                            HashSet<string> packageBundles = new HashSet<string>(packageManifest.GetAllAssetBundles());
                            bool error = false;
                            for (int i = 0; i < bundles.Length; ++i)
                            {
                                if (!packageBundles.Contains(bundles[i]))
                                {
                                    var path = Setting.CacheBundleRoot + bundles[i];
                                    if (!System.IO.File.Exists(path))
                                    {
                                        Debug.LogErrorFormat("Framework.ResourceModule.CoLoadingLoop:{0}资源校验出错，没有该资源", bundles[i]);
                                        error = true;
                                    }
                                }
                            }

                            if (error)
                            {
                                System.IO.File.Delete(Setting.CacheListFilePath);
                                Manifest = packageManifest;
                                UnityEngine.Debug.LogError("Framework.ResourceModule.CoLoadingLoop:资源校验出错");
                                Driver.Instance.SetLuaStateStartParam(Driver.LuaStateStartParam.CheckResFail);
                            }
                            else
                                packageManifest = null;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Any exception clears Manifest, so the package manifest is used below.
                        Debug.LogException(e);
                        Manifest = null;
                    }
                }
                if (Manifest == null)
                    Manifest = packageManifest;
                if (Manifest == null)
                    UnityEngine.Debug.LogError("AssetBundleManifest Load Failed!");

                Dictionary<string, string> n2rmapping = new Dictionary<string, string>();
                Dictionary<string, string> r2nmapping = new Dictionary<string, string>();
                // The text before the last "__" is the normal name, so "ui/main__ab12" gives
                // "ui/main". When a name repeats, the first mapping is kept and the repeat is
                // logged.
                foreach (var item in Manifest.GetAllAssetBundles())
                {
                    var index = item.LastIndexOf("__");
                    var r = item.Substring(0, index);
                    if (n2rmapping.ContainsKey(r))
                    {
                        Debug.LogErrorFormat("Framework.ResourceModule.InitCoLoadingLoop:资源名{0}重复", r);
                    }
                    else
                        n2rmapping[r] = item;

                    if (r2nmapping.ContainsKey(item))
                    {
                        Debug.LogErrorFormat("Framework.ResourceModule.InitCoLoadingLoop:资源名{0}重复", item);
                    }
                    else
                        r2nmapping[item] = r;
                }
                Real2NormalMapping = r2nmapping;
                Normal2RealMapping = n2rmapping;
            }
            // Runs in both modes. The init callback fires only after every configured preload has
            // finished.
            StartCoroutine(CoPreload(() => { callback(); }));
        }

        internal class Task
        {
            public string path;
            public bool isAsync;

            public Action<AssetBundle, UnityEngine.Object> callback;

            public ResourceHolder holder;
        }

        private string GetFilePath(string taskPath)
        {
            string path = null;
            var patchModule = Query<PatchModule>();
            if (patchModule != null)
            {
                path = Setting.CacheBundleRoot + taskPath;
                if (!File.Exists(path))
                {
                    path = Setting.StreamingBundleRoot + taskPath;
                }
                else
                {
                    path = "file:///" + path;
                }
            }
            else
            {
                path = Setting.StreamingBundleRoot + taskPath;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = Uri.EscapeUriString(path);
            }
            return path;
        }

        /// <summary>
        /// A holder that is already Loading or Loaded is not loaded again. The task callback runs
        /// once on every path, including failures with null values. This fills the holder and sets
        /// IsDone, so anything waiting on it always resumes.
        /// </summary>
        private System.Collections.IEnumerator CoLoadAssetBundle(Task task)
        {
            if (task.holder._loadState == ResourceHolder.LoadState.Loading || task.holder._loadState == ResourceHolder.LoadState.Loaded)
            {
                Debug.LogErrorFormat("Framework.ResourceModule.CoLoadAssetBundle:{0} 重复加载", task.path);
                yield break;
            }
            task.holder._loadState = ResourceHolder.LoadState.Loading;

            string path = GetFilePath(task.path);
            // Passing the manifest hash makes Unity's cache reuse a stored bundle only when its
            // hash matches.
            var www = WWW.LoadFromCacheOrDownload(path, Manifest.GetAssetBundleHash(task.path));
            if (www == null)
            {
                Debug.LogError("LoadFromCacheOrDownload:" + path + " Failed!");
                task.callback(null, null);
            }
            else
            {

                if (!www.isDone)
                    yield return www;

                if (www.error != null)
                {
                    Debug.LogErrorFormat("Framework.ResourceModule.CoLoadingLoop:LoadFromCacheOrDownload, Error {0}", www.error);
                    task.callback(null, null);
                }
                else
                {
                    // The group is the first path segment: "atlas/icons__x" gives "atlas",
                    // "ui/main__ab" gives "ui", and a path with no slash is its own group.
                    int index = task.path.IndexOf('/');
                    string group = null;
                    if (index == -1)
                    {
                        group = task.path;
                    }
                    else
                    {
                        group = task.path.Substring(0, index);
                    }

                    // Scene bundles only need to be loaded so that their scenes can be opened by
                    // name, so no asset is taken from them.
                    if (group != "scene")
                    {

                        // When isAsync is set, assets load over several frames and this loop
                        // waits. Otherwise they all load in this frame.
                        if (task.isAsync)
                        {
                            var request = www.assetBundle.LoadAllAssetsAsync();
                            if (!request.isDone)
                                yield return request;
                        }
                        else
                            www.assetBundle.LoadAllAssets();

                        UnityEngine.Object asset = null;
                        if (group == "atlas")
                        {
                            // An atlas bundle becomes an Atlas on a hidden, persistent GameObject
                            // that indexes every sprite by name. Unload destroys that GameObject.
                            var atlasObject = new GameObject();
                            DontDestroyOnLoad(atlasObject);
                            atlasObject.hideFlags = HideFlags.HideAndDontSave;
                            var atlas = atlasObject.AddComponent<Atlas>();
                            atlas.name = task.path;
                            foreach (var sprite in www.assetBundle.LoadAllAssets<Sprite>())
                            {
                                if (sprite)
                                    atlas._runtimeHashMap.Add(sprite.name, sprite);
                            }
                            asset = atlas;
                        }
                        else
                        {
                            // Other bundles hand out the asset at the first name GetAllAssetNames
                            // returns, or mainAsset when the name list is empty.
                            var names = www.assetBundle.GetAllAssetNames();
                            if (names.Length > 0)
                                asset = www.assetBundle.LoadAsset(names[0]);
                            else
                                asset = www.assetBundle.mainAsset;
                        }
                        task.callback(www.assetBundle, asset);
                    }
                    else
                    {
                        task.callback(www.assetBundle, null);
                    }
                }

                // Only the WWW object is freed here. The bundle stays referenced by the holder
                // until Unload.
                www.Dispose();
                www = null;

            }
            if (task.holder != null)
            {
                task.holder._loadState = ResourceHolder.LoadState.Loaded;
                // Released to zero while loading, it was skipped by the release check; check again.
                if (task.holder.RefCount <= 0)
                    IsDirty = true;
            }
        }

        private System.Collections.IEnumerator CoLoadInEditor(Task task)
        {
            return null;
        }

        /// <summary>
        /// True when the holder has no dependencies or all of them are done. A dependency whose
        /// load failed is also marked done, so the dependent still loads.
        /// </summary>
        private bool IsPrepareForLoad(Task task)
        {
            if (task.holder != null && task.holder.Dependencies != null && task.holder.Dependencies.Length > 0)
            {
                for (int i = 0; i < task.holder.Dependencies.Length; ++i)
                {
                    if (!task.holder.Dependencies[i].IsDone)
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// The ready task is removed from the queue before the load is yielded, so the eight loops
        /// sharing the queue never take the same task. Yielding the nested enumerator makes this
        /// loop wait until that load finishes.
        /// </summary>
        public System.Collections.IEnumerator CoLoadingLoop()
        {
            while (true)
            {
                if (_taskQueue.Count > 0)
                {
                    Task task = null;
                    for (var node = _taskQueue.First; node != null; node = node.Next)
                    {
                        if (IsPrepareForLoad(node.Value))
                        {
                            task = node.Value;
                            _taskQueue.Remove(node);
                            break;
                        }
                    }

                    if (task == null)
                    {
                        yield return null;
                    }
                    else
                    {
                        if (Driver.Instance.Config._localAssetBundleMode)
                        {
                            yield return CoLoadAssetBundle(task);
                        }
                        else
                        {
                            yield return CoLoadInEditor(task);
                        }
                    }
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// The loops start together with initialization. They only idle until init and preload
        /// begin queueing tasks.
        /// </summary>
        public void StartLoadingLoop(object arg)
        {
            StartCoroutine(InitCoLoadingLoop(arg));

            for (int i = 0; i < m_LoadingCoroutineCount; ++i)
            {
                var co = CoLoadingLoop();
                m_ListCoLoadingLoop.Add(co);
                StartCoroutine(co);
            }
        }

        public void StopLoadingLoop()
        {
            for (int i = 0; i < m_ListCoLoadingLoop.Count; ++i)
            {
                StopCoroutine(m_ListCoLoadingLoop[i]);
            }
            m_ListCoLoadingLoop.Clear();
        }

        /// <summary>
        /// When dirty, the sweep unloads one holder that has no references and is not loading, then
        /// rescans, because the dictionary was changed during the foreach. The whole sweep runs
        /// within one frame, and it yields only when nothing is dirty. Releasing dependencies
        /// during Unload can set IsDirty again, which triggers another pass.
        /// </summary>
        public System.Collections.IEnumerator CoCheckRelease()
        {
            while (true)
            {
                if (IsDirty)
                {
                    IsDirty = false;
                    while(true)
                    {
                        bool finish = true;
                        foreach (var item in _cacheResources)
                        {
                            var v = item.Value;
                            // Loading holders are skipped, and CoLoadAssetBundle flags dirty again
                            // when it finishes. A PreLoading holder has its queued tasks removed,
                            // so it never loads.
                            if(v!= null && v.RefCount <= 0 && v._loadState != ResourceHolder.LoadState.Loading)
                            {
                                var node = _taskQueue.First;
                                while (node != null)
                                {
                                    if (node.Value.holder == v)
                                    {
                                        var unusedNode = node;
                                        node = node.Next;
                                        _taskQueue.Remove(unusedNode);
                                    }
                                    else
                                        node = node.Next;
                                }

                                Unload(v);
                                _cacheResources.Remove(item.Key);
                                finish = false;
                                break;
                            }
                        }

                        if (finish)
                            break;
                    }
                }
                else
                    yield return null;
            }
        }

        /// <summary>
        /// Marks the holder Destroyed so that its state no longer reads as Loaded. GameObject
        /// assets are not passed to Resources.UnloadAsset, which accepts only non-GameObject
        /// assets. Unloading the bundle with true also destroys the objects loaded from it. Each
        /// dependency loses the one reference that Load took for it.
        /// </summary>
        private void Unload(ResourceHolder item)
        {
            item._loadState = ResourceHolder.LoadState.Destroyed;
            if (item.Asset != null)
            {
                var atlas = item.Asset as Atlas;
                if (atlas != null)
                {
                    GameObject.DestroyImmediate(atlas.gameObject);
                }
                else
                {
                    var go = item.Asset as GameObject;
                    if (go == null)
                        Resources.UnloadAsset(item.Asset);
                }
            }
            item.Asset = null;

            if (item.Bundle)
            {
                item.Bundle.Unload(true);
                item.Bundle = null;
            }

            if(item.Dependencies != null)
            {
                for(int i = 0; i < item.Dependencies.Length; ++i)
                {
                    if (item.Dependencies[i] != null)
                        item.Dependencies[i].Release();
                }
            }
        }

        /// <summary>
        /// Every call that returns a holder adds one reference, which the caller must release. A
        /// cache hit returns the existing holder even if it is still loading or failed, and it does
        /// not call loadFinish. A new holder is cached before its dependencies are loaded. In
        /// bundle mode, a name with no mapping gives a holder that is already done with a null
        /// asset.
        /// </summary>
        private ResourceHolder Load(string path, bool isAsync, bool preload,System.Action<ResourceHolder> loadFinish = null)
        {
            if(string.IsNullOrEmpty(path))
            {
                UnityEngine.Debug.LogError("Framework.ResourceModule.Load: path is null");
                return null;
            }
            path = path.ToLower();
            if (!preload && !Initialized)
            {
                UnityEngine.Debug.LogError("ResourceModule: Not Initialize!");
                return null;
            }
            ResourceHolder holder;
            if (_cacheResources.TryGetValue(path, out holder))
            {
                holder.Reatain();
            }
            else
            {
                holder = new ResourceHolder(this);
                holder.Reatain();
                holder._loadState = ResourceHolder.LoadState.PreLoading;
                _cacheResources.Add(path, holder);
                if (Driver.Instance.Config._localAssetBundleMode)
                {
                    string realPath;
                    if (Normal2RealMapping.TryGetValue(path, out realPath))
                    {
                        var dependencies = Manifest.GetAllDependencies(realPath);
                        var dependenciesHolders = new ResourceHolder[dependencies.Length];
                        holder.Dependencies = dependenciesHolders;
                        for (int i = 0; i < dependencies.Length; ++i)
                        {
                            string normalPath;
                            if (Real2NormalMapping.TryGetValue(dependencies[i], out normalPath))
                            {
                                // Each dependency takes its own reference, which Unload later
                                // releases, and inherits the same isAsync and preload flags.
                                dependenciesHolders[i] = Load(normalPath, isAsync, preload, null);
                            }
                            else
                            {
                                UnityEngine.Debug.LogError(string.Format("ResourceModule:{0} dependency {1} load failed!", path, dependencies[i]));
                            }
                        }
                        // The task is queued after its dependencies, and IsPrepareForLoad holds it
                        // back until they are done.
                        AddTask(realPath, isAsync, holder, loadFinish);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Load Bundle Failed:" + path);
                        holder.IsDone = true;
                        if (loadFinish != null)
                            loadFinish(holder);
                    }
                }
                else
                {
                    AddTask(path, isAsync, holder, loadFinish);
                }
            }
            return holder;
        }

        /// <summary>
        /// The callback fills the holder and sets IsDone before calling loadFinish, so a coroutine
        /// waiting on the holder resumes on the next check.
        /// </summary>
        private void AddTask(string path, bool isAsync, ResourceHolder holder, System.Action<ResourceHolder> loadFinish)
        {
            var task = new Task();
            task.path = path;
            task.isAsync = isAsync;
            task.holder = holder;
            task.callback = (bundle, asset) =>
            {
                holder.Bundle = bundle;
                holder.Asset = asset;
                holder.IsDone = true;
                if (loadFinish != null)
                    loadFinish(holder);
            };
            _taskQueue.AddLast(task);
        }


        /// <summary>
        /// An existing preload entry is reused without adding a reference. Otherwise the new
        /// holder's single reference is pinned in PreloadList until UnPreloadResources or
        /// UnInstalled releases it.
        /// </summary>
        private System.Collections.IEnumerator CoPreloadResources(string path, bool isAsync, System.Action finish)
        {
            ResourceHolder holder = null;
            if (PreloadList.ContainsKey(path))
                holder = PreloadList[path];
            else
            {
                holder = Load(path, isAsync, false);
                PreloadList.Add(path, holder);
            }
            yield return holder;

            if (finish != null)
                finish();
        }

        public void PreloadResources(string path, bool isAsync, System.Action finish)
        {
            StartCoroutine(CoPreloadResources(path, isAsync, finish));
        }


        public void UnPreloadResources(string resourcePath)
        {
            if (PreloadList.ContainsKey(resourcePath))
            {
                PreloadList[resourcePath].Release();
                PreloadList.Remove(resourcePath);
            }
            else
            {
                Debug.LogErrorFormat("Framework.ResourceModule.UnPreloadResources:path {0} fail", resourcePath);
            }

        }

        public void PreloadResourceForTime(string resourcePath, bool isAsync, float durationTime)
        {
            StartCoroutine(PreloadResourceForTimeImp(resourcePath, isAsync, durationTime));
        }

        /// <summary>
        /// Holds the resource until it has loaded and then for durationTime more seconds before
        /// releasing it. For example, 5 keeps it cached about 5 seconds after loading.
        /// </summary>
        private System.Collections.IEnumerator PreloadResourceForTimeImp(string resourcePath, bool isAsync, float durationTime)
        {
            var holder = Load(resourcePath, isAsync, false);
            yield return holder;

            yield return new WaitForSeconds(durationTime);
            
            holder.Release();
        }

        public override bool IsPrepareDone()
        {
            return Initialized;
        }

        /// <summary>
        /// CoCheckRelease is started by name so that UnInstalled can stop it by name. The callback
        /// hands the chosen manifest to the patch module and only then sets Initialized.
        /// </summary>
        public override void PrepareInstall()
        {
            Initialized = false;
            _taskQueue.Clear();

            //如果关闭了AssetBundle模式，禁用更新
            if (!Driver.Instance.Config._localAssetBundleMode)
            {
                var patchModule = Query<PatchModule>();
                if (patchModule)
                    patchModule.enabled = false;
            }

            System.Action callback = () =>
            {
                var patchModule = Query<PatchModule>();
                if (patchModule)
                    patchModule.InitializePatchs(Manifest);

                Initialized = true;
            };

            StartLoadingLoop(callback);

            StartCoroutine("CoCheckRelease");
        }

        /// <summary>
        /// Preload references are released first and the sweep is stopped. Then every cached holder
        /// is unloaded whatever its count, so holders still in use by other code end up Destroyed.
        /// </summary>
        public override void UnInstalled()
        {
            var patchModule = Query<PatchModule>();
            if (patchModule)
            {
                patchModule.ReleasePatchs();
            }

            {
                var enumerator = PreloadList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Release();
                }

                PreloadList.Clear();
            }

            StopCoroutine("CoCheckRelease");

            StopLoadingLoop();

            _taskQueue.Clear();

            {
                var enumerator = _cacheResources.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value != null)
                        Unload(enumerator.Current.Value);
                }
                _cacheResources.Clear();
            }

            Initialized = false;
        }

        /// <summary>
        /// Lists each cached path in sorted order with its done flag and reference count.
        /// </summary>
        public override string ToString()
        {
            SortedDictionary<string, ResourceHolder> sorted = new SortedDictionary< string, ResourceHolder>(_cacheResources);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.AppendLine("[ResourceModule]");
            using (SortedDictionary<string, ResourceHolder>.Enumerator it = sorted.GetEnumerator())
            {
                while (it.MoveNext())
                {
                    builder.AppendFormat("\t{0}[DONE:{1}][REF:{2}]\n", it.Current.Key, it.Current.Value.IsDone, it.Current.Value.RefCount);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Loads asynchronously by default.
        /// </summary>
        public ResourceHolder LoadResourceHolder(string path)
        {
            return LoadResourceHolder(path, true);
        }

        public ResourceHolder LoadResourceHolder(string path, bool isAsync)
        {
            return Load(path, isAsync, false);
        }

        private System.Collections.IEnumerator CoLoadResourceHolder(string path, bool isAsync, System.Action<ResourceHolder> callback)
        {
            var holder = LoadResourceHolder(path, isAsync);
            yield return holder;
            callback(holder);
        }

        /// <summary>
        /// When the holder is cached and already done, it is retained and the callback runs before
        /// this method returns. Otherwise it runs after loading on a later frame. Either way the
        /// caller receives one reference.
        /// </summary>
        public void LoadResourceHolder(string path, bool isAsync, System.Action<ResourceHolder> callback)
        {
            // Lower-cased here so that the cache lookup matches the keys Load stores.
            var loweredPath = path.ToLower();
            ResourceHolder holder = null;
            if (_cacheResources.TryGetValue(loweredPath, out holder) && holder.IsDone)
            {
                holder.Reatain();
                callback(holder);
                return;
            }
            StartCoroutine(CoLoadResourceHolder(loweredPath, isAsync, callback));
        }
    }
}
