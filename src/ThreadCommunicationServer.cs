using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands work from other threads to the main thread: actions queued by RunAction run in the
/// Update of a hidden component that the server creates when the game starts. A null action (a
/// nil callback from Lua) is ignored.
/// </summary>
public static class ThreadCommunicationServer
{
    private class Pump : MonoBehaviour
    {
        private readonly List<Action> m_Running = new List<Action>();

        private void Update()
        {
            lock (s_Actions)
            {
                m_Running.AddRange(s_Actions);
                s_Actions.Clear();
            }
            for (int i = 0; i < m_Running.Count; ++i)
            {
                try
                {
                    m_Running[i]();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            m_Running.Clear();
        }
    }

    private static readonly List<Action> s_Actions = new List<Action>();

    [RuntimeInitializeOnLoadMethod]
    private static void CreatePump()
    {
        var go = new GameObject("ThreadCommunicationServer");
        go.hideFlags = HideFlags.HideAndDontSave;
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<Pump>();
    }

    public static void RunAction(Action action)
    {
        if (action == null)
        {
            return;
        }
        lock (s_Actions)
        {
            s_Actions.Add(action);
        }
    }

    public static void RunAction<T>(Action<T> action, T arg)
    {
        if (action != null)
        {
            RunAction(() => action(arg));
        }
    }
}
