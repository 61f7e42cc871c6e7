using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Timers that fire on a pool thread, not the main thread; their actions must hand UI work to
/// ThreadCommunicationServer. Ids start at 1, so 0 can mean "no timer".
/// </summary>
public static class GlobalThreadTimerManager
{
    private static readonly Dictionary<uint, Timer> s_Timers = new Dictionary<uint, Timer>();
    private static uint s_LastID = 0;

    public static uint AddTimer(Action action, float seconds, bool isRepeat)
    {
        lock (s_Timers)
        {
            uint id = ++s_LastID;
            int period = (int)(seconds * 1000);
            Timer timer = new Timer(state =>
            {
                lock (s_Timers)
                {
                    if (!s_Timers.ContainsKey(id))
                    {
                        return;
                    }
                    if (!isRepeat)
                    {
                        s_Timers[id].Dispose();
                        s_Timers.Remove(id);
                    }
                }
                action();
            });
            s_Timers.Add(id, timer);
            timer.Change(period, isRepeat ? period : Timeout.Infinite);
            return id;
        }
    }

    public static void RemoveTimer(uint id)
    {
        lock (s_Timers)
        {
            Timer timer;
            if (s_Timers.TryGetValue(id, out timer))
            {
                timer.Dispose();
                s_Timers.Remove(id);
            }
        }
    }
}
