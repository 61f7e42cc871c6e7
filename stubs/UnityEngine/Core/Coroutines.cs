// Stand-in for Unity's coroutine types: yield instructions, Coroutine, AsyncOperation, CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }

    /// <summary>An IEnumerator, so a coroutine runs it as a nested routine until keepWaiting is false.</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_method;
        internal bool m_done;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private int m_frame;
        private bool m_yieldedAtEnd;
        private float m_until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame)
                return endOfFrame && (Time.frameCount > m_frame || !m_yieldedAtEnd);
            if (endOfFrame)
                return false;
            if (m_wait is Coroutine)
                return ((Coroutine)m_wait).m_done;
            if (m_wait is AsyncOperation)
                return ((AsyncOperation)m_wait).isDone;
            if (m_wait is WaitForSeconds)
                return Time.frameCount > m_frame && Time.time >= m_until;
            return Time.frameCount > m_frame;
        }

        /// <summary>Runs the routine until its next yield that waits; a yielded IEnumerator runs first, nested.</summary>
        internal void Step()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    m_done = true;
                    return;
                }
                var top = m_stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        m_stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator)
                {
                    m_stack.Push((IEnumerator)y);
                    continue;
                }
                m_wait = y;
                m_frame = Time.frameCount;
                m_yieldedAtEnd = EngineLoop.InEndOfFrame;
                if (y is WaitForSeconds)
                    m_until = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }
    }
}
