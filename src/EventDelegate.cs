using System.Collections.Generic;

/// <summary>
/// NGUI-style finish callback held in a tweener's onFinished list.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>
    /// Runs every callback of the list; a callback may change the list while it runs.
    /// </summary>
    static public void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; ++i)
        {
            copy[i].Execute();
        }
    }
}
