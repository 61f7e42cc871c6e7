/*
 * Abstract base for a client connection that moves data on two background threads: SendLoop and
 * ReceiveLoop call the subclass's DoSend and DoReceive, sleeping m_ThreadSleepTime milliseconds
 * between calls, until Close clears m_RunningSwitch. Send only places frames on m_SendQueue, and
 * Recv only takes them from the front of m_RecvQueue, each under its own lock, so callers never
 * touch the socket directly. Connecting and the actual socket I/O belong to subclasses, and the
 * byte counters are only read here. The owner attaches the connect, disconnect and
 * immediate-handle callbacks.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using UnityEngine;

/**
 * 网络通讯模型
 * 网络流到达时顺序：
 * 1 网络数据包流经 socket buffer，由管理器拷贝到缓冲区
 * 2 通过tool判别网络数据包是否生成
 * 3 通过tool给数据包解密
 * 4 上层继承会应用层协议处理网络数据包
 */
public abstract class SocketClientWorker
{
    protected SocketMsgTool m_SocketMsgTool; // 用于解析和处理消息
    protected Socket m_Socket; // socket 

    // 网络连接和断开的回调接口
    public Action<bool> OnConnectHandler = null;
    public Action OnDisconnectHandler = null;
    /// <summary>
    /// NetManager sets this to its immediate-handle routine, which returns true when the matched
    /// handler asks to block further dispatch.
    /// </summary>
    public Func<byte[], bool> OnRecvMsgImmediatelyHandle = null;

    protected System.Timers.Timer m_TimerConnectTimeout; // 连接超时计时器

    // 这些变量和 Protocol 有部分共用，需要串行使用
    protected byte[] m_SendBuffer; // 发送buffer大小，使用的时候确保足够大
    protected byte[] m_RecvBuffer; // 接受buffer大小，使用的时候确保足够大
    protected int m_nRecvBufferSize;

    protected Thread m_ReceiveThread;
    protected Thread m_SendThread;

    // 数据统计-----------------------
    protected ulong m_TotalSendBytesNum = 0;
    protected ulong m_TotalReceiveBytesNum = 0;

    //非C\S通讯数据依赖的数据
    protected LinkedList<byte[]> m_RecvQueue = new LinkedList<byte[]>();
    protected LinkedList<byte[]> m_SendQueue = new LinkedList<byte[]>();
    protected int MAX_BUFFER_SIZE = 1024 * 1024;
    /// <summary>
    /// Separate locks, so queue operations on either side never wait on socket close or state
    /// checks.
    /// </summary>
    protected readonly System.Object m_RecvQueueLocker = new System.Object();
    protected readonly System.Object m_SendQueueLocker = new System.Object();
    protected readonly System.Object m_SocketLocker = new System.Object();

    /// <summary>
    /// Both loops test it before each iteration, and Close sets it to false.
    /// </summary>
    protected bool m_RunningSwitch = true;
    /// <summary>
    /// Milliseconds slept after every DoSend or DoReceive, which bounds how often each loop runs.
    /// </summary>
    public int m_ThreadSleepTime = 5;

    protected abstract void DoSend();
    protected abstract void DoReceive();

    protected SocketClientWorker() { }

    /// <summary>
    /// The base versions throw, so a subclass must override whichever connect method its owner
    /// calls.
    /// </summary>
    public virtual bool Connect(string ip, int port, System.Action disconnectHandler)
    {
        throw new System.SystemException("SocketClientWorker.Connect: Not Imp");
    }

    public virtual void AsyncConnect(string ip, int port, System.Action<bool> connectHandler, System.Action disconnectHandler, int connectMillisecondsTimeout = 5000)
    {
        throw new System.SystemException("SocketClientWorker.AsyncConnect: Not Imp");
    }

    /// <summary>
    /// Read under m_SocketLocker because Close nulls m_Socket under the same lock.
    /// </summary>
    public virtual bool Connected()
    {
        lock (m_SocketLocker)
        {
            if (m_Socket != null)
            {
                return m_Socket.Connected;
            }
        }
        return false;
    }

    /// <summary>
    /// Urgent frames jump the queue: with A and B queued, urgent C gives C, A, B, and a later
    /// urgent D goes ahead of C.
    /// </summary>
    public virtual void Send(byte[] bytes, bool urgency = false)
    {
        lock (m_SendQueueLocker)
        {
            //插入队列
            if (urgency)
                m_SendQueue.AddFirst(bytes);
            else
                m_SendQueue.AddLast(bytes);
        }
    }
    
    /// <summary>
    /// Returns the oldest frame, or null when the queue is empty, which NetManager's Dispatch takes
    /// as the end of the batch.
    /// </summary>
    public virtual byte[] Recv()
    {
        //接受包检查
        if (m_RecvQueue.Count > 0)
        {
            byte[] recvBuffer;

            lock (m_RecvQueueLocker)
            {
                recvBuffer = m_RecvQueue.First.Value;
                m_RecvQueue.RemoveFirst();
            }
            
            return recvBuffer;
        }
        return null;
    }

    /// <summary>
    /// Closes and drops the socket, then clears the running flag; the loops exit at their next
    /// check, and the threads are released without being joined. Callbacks are left in place, so
    /// owners clear them before calling.
    /// </summary>
    public virtual void Close()
    {
        lock (m_SocketLocker)
        {
            if (m_Socket != null)
            {
                m_Socket.Close();
            }
            m_Socket = null;
        }

        try
        {
            m_RunningSwitch = false;
            m_SendThread = null;
            m_ReceiveThread = null;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    protected virtual void OnNetworkDisconnect()
    {
        if (OnDisconnectHandler != null)
        {
            OnDisconnectHandler();
        }
    }

    /// <summary>
    /// Creates each thread on first use and starts it if it is not running; both are background
    /// threads, so they do not keep the process alive.
    /// </summary>
    protected void CreateThread()
    {
        if (m_SendThread == null)
        {
            m_SendThread = new Thread(SendLoop);
            m_SendThread.IsBackground = true;
        }
        if (!m_SendThread.IsAlive)
        {
            m_SendThread.Start();
        }
        if (m_ReceiveThread == null)
        {
            m_ReceiveThread = new Thread(ReceiveLoop);
            m_ReceiveThread.IsBackground = true;
        }
        if (!m_ReceiveThread.IsAlive)
        {
            m_ReceiveThread.Start();
        }
    }

    /// <summary>
    /// Any exception ends this loop permanently and is logged through
    /// ThreadCommunicationServer.RunAction.
    /// </summary>
    private void SendLoop()
    {
        try
        {
            while (m_RunningSwitch)
            {
                DoSend();
                Thread.Sleep(m_ThreadSleepTime);
            }
        }
        catch (System.Exception ex)
        {
            Action work = () =>
            {
                Debug.LogException(ex);
            };
            ThreadCommunicationServer.RunAction(work);
        }
    }

    /// <summary>
    /// Same structure as SendLoop, but it drives DoReceive.
    /// </summary>
    private void ReceiveLoop()
    {
        try
        {
            while (m_RunningSwitch)
            {
                DoReceive();
                Thread.Sleep(m_ThreadSleepTime);
            }
        }
        catch (System.Exception ex)
        {
            Action work = () =>
            {
                Debug.LogException(ex);
            };
            ThreadCommunicationServer.RunAction(work);
        }
    }

    public void PrintStatisticsInfo()
    {
        String info = string.Format("Total Send Byte:{0}, Total Receive Byte:{1}", m_TotalSendBytesNum, m_TotalReceiveBytesNum);
        Debug.Log(info);
    }

    public ulong GetTotalSendByteNum()
    {
        return m_TotalSendBytesNum;
    }

    public ulong GetTotalReceiveByteNum()
    {
        return m_TotalReceiveBytesNum;
    }

    public long GetSendQueueNum()
    {
        return m_SendQueue.Count;
    }

    public long GetRecvQueueNum()
    {
        return m_RecvQueue.Count;
    }
}
