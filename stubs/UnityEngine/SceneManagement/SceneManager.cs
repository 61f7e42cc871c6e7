// Stand-in for UnityEngine.SceneManagement: scenes are not stored, so every scene loads empty.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        private static string s_pending;
        private static readonly List<AsyncOperation> s_waiting = new List<AsyncOperation>();

        /// <summary>Takes effect at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            s_pending = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_pending = sceneName;
            var op = new AsyncOperation { progress = 0.9f };
            s_waiting.Add(op);
            return op;
        }

        /// <summary>Switching scenes destroys every root object not marked DontDestroyOnLoad.</summary>
        internal static void LoadPending()
        {
            if (s_pending == null)
                return;
            s_pending = null;
            foreach (var go in new List<GameObject>(EngineLoop.Objects))
            {
                if ((object)go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
                    Object.DestroyImmediate(go);
            }
            foreach (var op in s_waiting)
            {
                op.progress = 1f;
                op.isDone = true;
            }
            s_waiting.Clear();
        }

        internal static void ResetScenes()
        {
            s_pending = null;
            s_waiting.Clear();
        }
    }
}
