// Stand-in for UnityEngine.Application, RuntimePlatform, Screen and PlayerPrefs, with the host's setters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static int s_mainThread = -1;
        private static string s_dataPath, s_streamingAssetsPath, s_persistentDataPath, s_temporaryCachePath;

        static Application()
        {
            var root = Path.Combine(Path.GetTempPath(), "unity-standin");
            SetPaths(Path.Combine(root, "Data"), Path.Combine(root, "StreamingAssets"), Path.Combine(root, "Persistent"), Path.Combine(root, "Cache"));
        }

        /// <summary>Host interface: where the player's data, streaming assets, persistent data and cache live.</summary>
        public static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath, string temporaryCachePath)
        {
            s_dataPath = dataPath;
            s_streamingAssetsPath = streamingAssetsPath;
            s_persistentDataPath = persistentDataPath;
            s_temporaryCachePath = temporaryCachePath;
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
            PlayerPrefs.ResetCache();
        }

        public static string dataPath
        {
            get { return s_dataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return s_streamingAssetsPath; }
        }

        public static string persistentDataPath
        {
            get { return s_persistentDataPath; }
        }

        public static string temporaryCachePath
        {
            get { return s_temporaryCachePath; }
        }

        /// <summary>A desktop player unless the environment variable UNITY_PLATFORM names another (Android, IPhonePlayer...).</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        internal static bool HasLogListeners
        {
            get { return logMessageReceived != null || logMessageReceivedThreaded != null; }
        }

        /// <summary>logMessageReceivedThreaded from any thread; logMessageReceived only on the main thread.</summary>
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            if (s_mainThread == -1 || s_mainThread == Thread.CurrentThread.ManagedThreadId)
                logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>Sends OnApplicationQuit, destroys every object, saves PlayerPrefs and sets EngineLoop.QuitRequested.</summary>
        public static void Quit()
        {
            if (EngineLoop.QuitRequested)
                return;
            foreach (var b in EngineLoop.Behaviours)
            {
                if (b.m_awake && !b.m_destroyed && b.gameObject.activeInHierarchy)
                    EngineLoop.Send(b, "OnApplicationQuit");
            }
            EngineLoop.DestroyAll();
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        /// <summary>The host sets the screen size this way, as a player would.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.txt, one "key=value" line each (escaped), saved on Quit.</summary>
    public static partial class PlayerPrefs
    {
        private static Dictionary<string, string> s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0)
                                s_values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                    }
                }
                return s_values;
            }
        }

        internal static void ResetCache()
        {
            s_values = null;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        internal static void Save()
        {
            if (s_values == null)
                return;
            var lines = new List<string>();
            foreach (var p in s_values)
                lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
