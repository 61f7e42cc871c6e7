// The stand-in's own frame loop (its one addition to Unity's API), plus UnityEngine.Time which it advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>
        /// Fixed at one third of a second here, while Unity exposes maximumDeltaTime as a public,
        /// settable property.
        /// </summary>
        internal const float maximumDeltaTime = 1f / 3f;
        internal static Stopwatch s_clock = Stopwatch.StartNew();

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static int frameCount { get; internal set; }

        /// <summary>
        /// Any value is accepted here; Unity rejects a time scale outside 0 to 100 and logs an
        /// error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup
        {
            get { return (float)s_clock.Elapsed.TotalSeconds; }
        }
    }

    /// <summary>Runs frames the way Unity's player loop does; the host (player, tests) calls it.</summary>
    public static partial class EngineLoop
    {
        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static double s_lastFrame;
        internal static bool InEndOfFrame;
        private static bool s_started;

        /// <summary>Raised each frame after LateUpdate, before WaitForEndOfFrame coroutines (UI rebuilds hook here).</summary>
        public static event Action EndOfFrame;

        /// <summary>Set by Application.Quit, after OnApplicationQuit ran.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every GameObject in the scenes, in creation order (destroyed ones skipped).</summary>
        internal static IEnumerable<GameObject> Objects
        {
            get
            {
                for (int i = 0; i < s_objects.Count; i++)
                {
                    if (!s_objects[i].m_destroyed)
                        yield return s_objects[i];
                }
            }
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            foreach (var c in go.m_components)
            {
                if (c is MonoBehaviour)
                    s_behaviours.Add((MonoBehaviour)c);
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_behaviours.Add(mb);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours
        {
            get { return s_behaviours.ToArray(); }
        }

        /// <summary>Runs Awake/OnEnable/OnDisable over a tree whose activity may have changed.</summary>
        internal static void RefreshTree(GameObject root)
        {
            if (!root.m_inScene)
                return;
            foreach (var go in root.Tree())
            {
                foreach (var c in go.m_components.ToArray())
                    (c as MonoBehaviour)?.Refresh();
            }
        }

        /// <summary>OnDisable and OnDestroy, then the behaviour is dead.</summary>
        internal static void Kill(MonoBehaviour mb)
        {
            if (mb.m_destroyed)
                return;
            if (mb.m_onEnabled)
            {
                mb.m_onEnabled = false;
                Send(mb, "OnDisable");
            }
            if (mb.m_awake)
                Send(mb, "OnDestroy");
            mb.StopAllCoroutines();
            mb.m_destroyed = true;
        }

        internal static void DestroyTree(GameObject root)
        {
            var tree = root.Tree();
            foreach (var go in tree)
            {
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.m_onEnabled)
                    {
                        mb.m_onEnabled = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (var go in tree)
            {
                foreach (var c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour)
                        Kill((MonoBehaviour)c);
                    c.m_destroyed = true;
                }
                go.m_destroyed = true;
            }
            root.transform.m_parent?.m_children.Remove(root.transform);
            root.transform.m_parent = null;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>Calls a message method (any visibility, anywhere in the type chain); exceptions are logged.</summary>
        internal static object Send(MonoBehaviour target, string message)
        {
            MethodInfo method;
            lock (s_messages)
            {
                Dictionary<string, MethodInfo> byName;
                if (!s_messages.TryGetValue(target.GetType(), out byName))
                    s_messages[target.GetType()] = byName = new Dictionary<string, MethodInfo>();
                if (!byName.TryGetValue(message, out method))
                {
                    for (var t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    byName[message] = method;
                }
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public static void RunFrame()
        {
            Application.s_mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            var rate = Application.targetFrameRate;
            if (rate > 0)
            {
                var wait = s_lastFrame + 1.0 / rate - Time.s_clock.Elapsed.TotalSeconds;
                if (wait > 0)
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            var now = Time.s_clock.Elapsed.TotalSeconds;
            Time.unscaledDeltaTime = (float)(now - s_lastFrame);
            Time.deltaTime = Math.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime) * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            s_lastFrame = now;

            if (!s_started)
            {
                s_started = true;
                RunInitializeMethods();
            }
            SceneManagement.SceneManager.LoadPending();
            s_objects.RemoveAll(go => go.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            var behaviours = s_behaviours.ToArray();
            foreach (var b in behaviours)
            {
                if (b.m_onEnabled && !b.m_started)
                {
                    b.m_started = true;
                    var routine = Send(b, "Start") as IEnumerator;
                    if (routine != null)
                        b.StartCoroutine(routine);
                }
            }
            // Only Update and LateUpdate are sent each frame; unlike Unity's player loop, this
            // loop never calls FixedUpdate.
            Call(behaviours, "Update");
            RunCoroutines();
            Call(behaviours, "LateUpdate");
            try
            {
                EndOfFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            InEndOfFrame = true;
            RunCoroutines();
            InEndOfFrame = false;
            RunDestroys();
        }

        private static void RunInitializeMethods()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || Array.FindIndex(asm.GetReferencedAssemblies(), n => n.Name == "Stubs") < 0)
                    continue;
                foreach (var type in asm.GetTypes())
                {
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            continue;
                        try
                        {
                            m.Invoke(null, null);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException);
                        }
                    }
                }
            }
        }

        private static void Call(MonoBehaviour[] behaviours, string message)
        {
            foreach (var b in behaviours)
            {
                if (b.m_onEnabled && b.m_started)
                    Send(b, message);
            }
        }

        private static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (!c.m_done && c.Ready(InEndOfFrame))
                    c.Step();
            }
            Coroutines.RemoveAll(c => c.m_done);
        }

        private static void RunDestroys()
        {
            var due = s_destroys.FindAll(p => p.Value <= Time.time);
            s_destroys.RemoveAll(due.Contains);
            foreach (var p in due)
                Object.DestroyImmediate(p.Key);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
                RunFrame();
        }

        /// <summary>Runs frames until done() is true or maxFrames ran; returns done().</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                RunFrame();
            return done();
        }

        /// <summary>Destroys every object of the scenes now (OnDisable, OnDestroy), as a quitting player does.</summary>
        internal static void DestroyAll()
        {
            foreach (var go in Objects)
            {
                if ((object)go.transform.m_parent == null)
                    Object.DestroyImmediate(go);
            }
        }

        /// <summary>For tests and reboots of the host: destroys every object now, clears scenes and registries, resets Time.</summary>
        public static void Reset()
        {
            DestroyAll();
            s_objects.Clear();
            s_behaviours.Clear();
            Coroutines.Clear();
            s_destroys.Clear();
            SceneManagement.SceneManager.ResetScenes();
            Resources.ResetCache();
            PlayerPrefs.ResetCache();
            QuitRequested = false;
            s_started = false;
            Time.s_clock = Stopwatch.StartNew();
            s_lastFrame = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
        }
    }
}
