using System.Collections.Generic;

/// <summary>
/// A list that also answers to Length, the same as Count.
/// </summary>
public class BetterList<T> : List<T>
{
    public BetterList()
    {
    }

    public BetterList(int capacity) : base(capacity)
    {
    }

    public int Length
    {
        get { return Count; }
    }
}
