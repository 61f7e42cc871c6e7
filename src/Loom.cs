/*
 * Queues actions from any thread under a lock on one shared list, and a hidden object that
 * survives scene loads runs them from its Update once Unity's clock reaches each one's due time.
 * Nothing queued can run until Initialize has made that object. Release destroys the object and
 * drops any actions still waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions on the main thread at a later frame, through a hidden component that
/// Initialize creates and Release destroys.
/// </summary>
public static class Loom
{
    private class DelayedAction
    {
        public Action action;
        public float time;
    }

    private class LoomRunner : MonoBehaviour
    {
        private readonly List<DelayedAction> m_Running = new List<DelayedAction>();

        private void Update()
        {
            // Due actions are moved out while the lock is held and run only after it is released.
            // An action can therefore queue more work without blocking, and that work runs no
            // earlier than the next Update.
            Predicate<DelayedAction> due = delayed => delayed.time <= Time.time;
            lock (s_Actions)
            {
                m_Running.AddRange(s_Actions.FindAll(due));
                s_Actions.RemoveAll(due);
            }
            for (int i = 0; i < m_Running.Count; ++i)
            {
                // If an action throws, the exception is logged and the rest of this frame's batch
                // still runs.
                try
                {
                    m_Running[i].action();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            m_Running.Clear();
        }
    }

    private static readonly List<DelayedAction> s_Actions = new List<DelayedAction>();
    private static GameObject s_Runner;

    public static void Initialize()
    {
        if (s_Runner == null)
        {
            s_Runner = new GameObject("Loom");
            s_Runner.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(s_Runner);
            s_Runner.AddComponent<LoomRunner>();
        }
    }

    public static void Release()
    {
        if (s_Runner != null)
        {
            UnityEngine.Object.Destroy(s_Runner);
            s_Runner = null;
        }
        lock (s_Actions)
        {
            s_Actions.Clear();
        }
    }

    /// <summary>Runs the action at the next frame.</summary>
    public static void DelayRunAction(Action action)
    {
        DelayRunAction(action, 0);
    }

    /// <summary>
    /// The due time is Time.time plus seconds. An action queued at 5.0 with 2 seconds runs at the
    /// first Update whose Time.time is at least 7.0. With 0 seconds it runs at the runner's first
    /// Update after the call, which can still be in the same frame.
    /// </summary>
    public static void DelayRunAction(Action action, float seconds)
    {
        lock (s_Actions)
        {
            s_Actions.Add(new DelayedAction { action = action, time = Time.time + seconds });
        }
    }
}
