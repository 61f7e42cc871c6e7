using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI-style finish callback held in a tweener's onFinished list: a callback made in code, or the
/// public method a view names on a target.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;
    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;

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
        else if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            mTarget.GetType().GetMethod(mMethodName, Type.EmptyTypes).Invoke(mTarget, null);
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
