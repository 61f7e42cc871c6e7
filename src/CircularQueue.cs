using System.Threading;

/// <summary>
/// A fixed-size ring for one producer thread and one consumer thread, without a lock.
/// An item enqueued while the ring is full is dropped.
/// </summary>
public class CircularQueue<T>
{
    private readonly T[] m_Items;
    private int m_Head;
    private int m_Tail;

    public CircularQueue(int capacity)
    {
        m_Items = new T[capacity + 1];
    }

    public int Count
    {
        get
        {
            int count = Volatile.Read(ref m_Tail) - Volatile.Read(ref m_Head);
            return count < 0 ? count + m_Items.Length : count;
        }
    }

    public bool Enqueue(T item)
    {
        int next = (m_Tail + 1) % m_Items.Length;
        if (next == Volatile.Read(ref m_Head))
        {
            return false;
        }
        m_Items[m_Tail] = item;
        Volatile.Write(ref m_Tail, next);
        return true;
    }

    public T Dequeue()
    {
        T item = m_Items[m_Head];
        m_Items[m_Head] = default(T);
        Volatile.Write(ref m_Head, (m_Head + 1) % m_Items.Length);
        return item;
    }
}
