using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Framework
{
    [ExecuteInEditMode]
    public class Driver : MonoBehaviour
    {
        private static bool m_bIsIphoneX = false;
        private static bool m_bIsIphoneXVariableCached;

        public static Driver Instance { get; private set; }

        [NonSerialized]
        private readonly Dictionary<Type, Module> _modules = new Dictionary<Type, Module>();

        [SerializeField]
        private DriverConfig _config;

        public static int DebugLevel
        {
            get { return Instance.Config._debugLevel; }
        }

        public static string Platform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "Android";

                    case RuntimePlatform.IPhonePlayer:
                        return "iOS";

                    default:
                        return "Default";
                }
            }
        }

        public static bool IsIphoneX()
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                return Mathf.Approximately(Screen.width, 2436) && Mathf.Approximately(Screen.height, 1125);
            }

            if (!m_bIsIphoneXVariableCached)
            {
                m_bIsIphoneX = IosDeviceTypeWrapper.L2N_IsIphoneX();
                m_bIsIphoneXVariableCached = true;
            }

            return m_bIsIphoneX;
        }

        private static string _packageVersion = null;

        private static string _buildVersion = null;

        private static void ParseVersion()
        {
            var res = Resources.Load<TextAsset>("version");

            string version = "0.0";
            if (res != null)
            {
                try
                {
                    version = res.text;
                }
                catch
                {
                }
                Resources.UnloadAsset(res);
            }

            int last = version.LastIndexOf('.');
            if (last == -1)
            {
                Debug.LogError("version parse failed!" + version);
            }
            else
            {
                _packageVersion = version.Substring(0, last);
                _buildVersion = version.Substring(last + 1, version.Length - last - 1);
            }
        }

        public static string PackageVersion
        {
            get { return _packageVersion; }
        }

        public static string BuildVersion
        {
            get { return _buildVersion; }
        }

        public DriverConfig Config
        {
            get { return _config; }
        }

        public Dictionary<Type, Module> Modules
        {
            get { return _modules; }
        }

        [NonSerialized]
        private string _arg;

        public string Arg
        {
            get { return _arg; }
            private set { _arg = value; }
        }

        public static T Query<T>() where T : Module
        {
            Module module;
            if (Instance != null && Instance._modules.TryGetValue(typeof(T), out module) && module.enabled && module.Running)
            {
                return (T)module;
            }

            return null;
        }

        public void RefreshConfigState()
        {
            if (Application.isPlaying)
            {
                if (Config._showFPS)
                {
                    var ui = GetComponent<DebugFPSUI>();
                    if (ui == null)
                    {
                        ui = gameObject.AddComponent<DebugFPSUI>();
                        ui.hideFlags = HideFlags.HideAndDontSave;
                    }
                    ui.enabled = true;
                }
                else
                {
                    var ui = GetComponent<DebugFPSUI>();
                    if (ui != null)
                    {
                        ui.enabled = false;
                    }
                }

                if (Config._showDebugConsole)
                {
                    try
                    {
                        var console = transform.Find("__Console__");
                        if (console == null)
                        {
                            var go = Resources.Load<GameObject>("Console");
                            console = Instantiate(go).transform;
                            console.name = "__Console__";
                            console.hideFlags = HideFlags.HideAndDontSave;
                            console.SetParent(transform);
                        }

                        console.gameObject.SetActive(true);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                }
                else
                {
                    var console = transform.Find("__Console__");
                    if (console != null)
                    {
                        console.gameObject.SetActive(false);
                    }
                }

                if (Config._showMemory)
                {
                    var ui = gameObject.GetComponent<DebugMemoryUI>();
                    if (ui == null)
                    {
                        ui = gameObject.AddComponent<DebugMemoryUI>();
                        ui.hideFlags = HideFlags.HideAndDontSave;
                    }

                    ui.enabled = true;
                }
                else
                {
                    var ui = gameObject.GetComponent<DebugMemoryUI>();
                    if (ui != null)
                    {
                        ui.enabled = false;
                    }
                }
            }
        }

        private System.Collections.IEnumerator CoInstallAllModules()
        {
            RefreshConfigState();

            ParseVersion();

            var all = GetComponents<Module>();
            for (int i = 0; i < all.Length; ++i)
            {
                var m = all[i];
                Modules.Add(m.GetType(), m);
                m.Driver = this;
                m.Create();
                m.Running = true;
            }
            
            for (int i = 0; i < all.Length; ++i)
            {
                try
                {
                    all[i].PrepareInstall();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }

            while (true)
            {
                bool over = true;
                for (int i = 0; i < all.Length; ++i)
                {
                    if (!all[i].IsPrepareDone())
                    {
                        over = false;
                        break;
                    }
                }

                if (over)
                {
                    break;
                }

                yield return null;
            }

            for (int i = 0; i < all.Length; ++i)
            {
                try
                {
                    all[i].Installing();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }

            while (true)
            {
                bool over = true;
                for (int i = 0; i < all.Length; ++i)
                {
                    if (!all[i].IsInstallingDone())
                    {
                        over = false;
                        break;
                    }
                }

                if (over)
                {
                    break;
                }

                yield return null;
            }

            for (int i = 0; i < all.Length; ++i)
            {
                try
                {
                    all[i].Installed();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            
            Loom.Initialize();
            
            for (int i = 0; i < all.Length; ++i)
            {
                try
                {
                    all[i].OnInstalledEvent();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        private void InstallAllModules()
        {
            StartCoroutine(CoInstallAllModules());
        }

        public void UnInstallAllModules()
        {
            var all = GetComponents<Module>();
            for (int i = 0; i < all.Length; ++i)
            {
                try
                {
                    all[i].OnPrepareUnInstallEvent();
                    all[i].OnPrepareUnInstallEvent = () => { };
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }

            Loom.Release();
            
            for (int i = all.Length - 1; i >= 0; --i)
            {
                all[i].Running = false;
                all[i].PrepareUnInstall();
            }

            for (int i = all.Length - 1; i >= 0; --i)
            {
                all[i].UnInstalling();
            }

            for (int i = all.Length - 1; i >= 0; --i)
            {
                all[i].UnInstalled();
            }

            for (int i = all.Length - 1; i >= 0; --i)
            {
                var m = all[i];
                m.Destroy();
                m.StopAllCoroutines();
                m.Driver = null;
            }

            Modules.Clear();
        }

        private System.Collections.IEnumerator OnLateRun()
        {
            yield return null;
            InstallAllModules();
        }

        private System.Collections.IEnumerator OnLateReboot(params Module[] modules)
        {
            yield return null;

            if (modules.Length == 0)
            {
                UnInstallAllModules();

                yield return null;

                InstallAllModules();
            }
            else 
            {
                for (int i = modules.Length - 1; i >= 0; --i)
                {
                    modules[i].Running = false;
                    modules[i].PrepareUnInstall();
                    modules[i].UnInstalling();
                    modules[i].UnInstalled();
                }

                yield return null;

                for (int i = 0; i < modules.Length; ++i)
                {
                    modules[i].Running = true;
                    modules[i].PrepareInstall();
                    while (!modules[i].IsPrepareDone())
                    {
                        yield return null;
                    }
                    modules[i].Installing();
                    while (!modules[i].IsInstallingDone())
                    {
                        yield return null;
                    }
                    modules[i].Installed();
                }
            }
        }

        private void Register<T>() where T : Module
        {
            if (GetComponent<T>() == null)
            {
                gameObject.AddComponent<T>();
            }
        }

        public void Awake()
        {
            if (Instance != null)
            {
                name = "<ERROR>";
                DestroyImmediate(gameObject);
                return;
            }

            Instance = this;

#if UNITY_EDITOR
            var mgr = EditorConfig.Create().ab_Manager;
            Debug.Log(@"mgr = " +mgr);

            switch (mgr)
            {
                case EditorConfig.ABManager.Server:
                    Config._localAssetBundleMode = false;
                    Config._loadLuaFromAssetBundle = false;
                    break;

                case EditorConfig.ABManager.Local:
                    Config._localAssetBundleMode = true;
                    Config._loadLuaFromAssetBundle = true;
                    break;

                case EditorConfig.ABManager.LuaOnlyFromBundle:
                    Config._localAssetBundleMode = false;
                    Config._loadLuaFromAssetBundle = true;
                    break;

                default:
                    Config._localAssetBundleMode = true;
                    Config._loadLuaFromAssetBundle = true;
                    break;
            }
#else
            Config._localAssetBundleMode = true;
            Config._loadLuaFromAssetBundle = true;
#endif
            MyLogger.Init();
        }

        public void Start()
        {
            if (Application.isPlaying)
            {
                DontDestroyOnLoad(this);

                InstallAllModules();
            }

            
        }

        public void OnDestroy()
        {
            Clear();

            if (name != "<ERROR>")
            {
                Instance = null;
            }
        }

        private void OnApplicationQuit()
        {
            if (Singleton<CombineBlockCalculator>.HasInstance())
            {
                Singleton<CombineBlockCalculator>.Instance.Destroy();
            }

            MyLogger.Release();
        }

        public void Run()
        {
            StartCoroutine(OnLateRun());
        }

        public void Reboot(string reason, params Module[] modules)
        {
            Arg = reason;
            StartCoroutine(OnLateReboot(modules));
        }

        public void Quit()
        {
            Application.Quit();
        }

        private void Clear()
        {
        }

        #region private type

        public enum LuaStateStartParam
        {
            PatchDone = 0,
            CheckResFail,
        }

        public void SetLuaStateStartParam(LuaStateStartParam param)
        {
            Arg = param.ToString();
        }

        [Serializable]
        public class DriverConfig
        {
            public ChannelID _channelID = ChannelID.Official;

            public ChannelIDSuffix _channelIDSuffix;

            public int _debugLevel = 2;

            public bool _showFPS = true;

            public bool _showDebugConsole = true;

            public bool _showMemory = true;

            public Vector2 _uiResolution = new Vector2(1280, 720);

            public bool _localAssetBundleMode = false;

            public bool _loadLuaFromAssetBundle = false;

            public string[] _preloadResources;
        }

        #endregion
    }
}
