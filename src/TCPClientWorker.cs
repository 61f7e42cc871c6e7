/*
 * Connects to the game server over TCP and cuts the received byte stream into message frames. A
 * timer, the connect callback or an early exception may finish AsyncConnect, and ConnectResult
 * accepts only the first of them. DoSend and DoReceive work on the socket held in m_Socket, and
 * Lost clears it under m_SocketLocker so that only the call that still owned it reports a failure.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// A connection to the game server over TCP. The receive thread cuts the byte stream into frames
/// (sizeof(uint) + the length field) and hands each one to the immediate handler, then to the
/// receive queue. The callbacks run on socket and timer threads; NetManager moves them to the main
/// thread. A worker that was closed reports nothing any more.
/// </summary>
public class TCPClientWorker : SocketClientWorker
{
    /// <summary>
    /// ConnectResult sets this to 1 on its first call, and every later result is ignored.
    /// </summary>
    private int m_ConnectReported;

    public TCPClientWorker(SocketMsgTool tool)
    {
        m_SocketMsgTool = tool;
        m_RecvBuffer = new byte[MAX_BUFFER_SIZE];
    }

    public override void AsyncConnect(string ip, int port, Action<bool> connectHandler, Action disconnectHandler, int connectMillisecondsTimeout = 5000)
    {
        OnConnectHandler = connectHandler;
        OnDisconnectHandler = disconnectHandler;
        Socket socket = null;
        try
        {
            IPAddress address = IPHelper.GetIPAddress(ip);
            socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
            // The socket is stored before the connect starts, so ConnectResult and Lost can tell
            // whether it is still the worker's current one.
            lock (m_SocketLocker)
            {
                m_Socket = socket;
            }
            m_TimerConnectTimeout = new System.Timers.Timer(connectMillisecondsTimeout);
            m_TimerConnectTimeout.AutoReset = false;
            m_TimerConnectTimeout.Elapsed += (sender, e) => ConnectResult(socket, false);
            m_TimerConnectTimeout.Start();
            socket.BeginConnect(new IPEndPoint(address, port), result =>
            {
                try
                {
                    socket.EndConnect(result);
                    ConnectResult(socket, true);
                }
                catch (Exception)
                {
                    ConnectResult(socket, false);
                }
            }, null);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            ConnectResult(socket, false);
        }
    }

    // Reports the first result only: success, refusal, error or timeout.
    private void ConnectResult(Socket socket, bool success)
    {
        if (Interlocked.Exchange(ref m_ConnectReported, 1) == 1)
        {
            return;
        }
        if (m_TimerConnectTimeout != null)
        {
            m_TimerConnectTimeout.Stop();
        }
        bool current;
        lock (m_SocketLocker)
        {
            current = m_Socket == socket;
            if (current && !success)
            {
                m_Socket = null;
            }
        }
        // A failed socket, or one replaced meanwhile, is closed here; a connected current socket
        // stays open for the thread.
        if (socket != null && (!current || !success))
        {
            socket.Close();
        }
        if (current)
        {
            if (success)
            {
                CreateThread();
            }
            if (OnConnectHandler != null)
            {
                OnConnectHandler(success);
            }
        }
    }

    // The server went away or the socket failed: close it and tell, once. False when the worker
    // was closed meanwhile (or already lost it).
    private bool Lost(Socket socket)
    {
        lock (m_SocketLocker)
        {
            // Only the caller that still sees its socket as current closes it and reports, so a
            // send failure and a receive failure on one socket give a single disconnect.
            if (m_Socket != socket)
            {
                return false;
            }
            m_Socket = null;
        }
        socket.Close();
        m_RunningSwitch = false;
        OnNetworkDisconnect();
        return true;
    }

    protected override void DoSend()
    {
        // The socket is read once, so the loop keeps using it if m_Socket is swapped. Each frame
        // is taken out under the lock and sent outside it, and a frame whose send fails is not
        // queued again.
        Socket socket = m_Socket;
        while (socket != null)
        {
            byte[] bytes;
            lock (m_SendQueueLocker)
            {
                if (m_SendQueue.Count == 0)
                {
                    return;
                }
                bytes = m_SendQueue.First.Value;
                m_SendQueue.RemoveFirst();
            }
            try
            {
                socket.Send(bytes);
                m_TotalSendBytesNum += (ulong)bytes.Length;
            }
            catch (Exception)
            {
                Lost(socket);
                return;
            }
        }
    }

    protected override void DoReceive()
    {
        Socket socket = m_Socket;
        try
        {
            // Poll with a zero timeout returns at once, so the loop reads only while data waits.
            // Each read appends after the bytes still held from an incomplete frame.
            while (socket != null && socket.Poll(0, SelectMode.SelectRead))
            {
                int n = socket.Receive(m_RecvBuffer, m_nRecvBufferSize, m_RecvBuffer.Length - m_nRecvBufferSize, SocketFlags.None);
                if (n == 0)
                {
                    Lost(socket);
                    return;
                }
                m_nRecvBufferSize += n;
                m_TotalReceiveBytesNum += (ulong)n;
                CutFrames();
            }
        }
        catch (Exception e)
        {
            // Frame-size errors from CutFrames also land here; the exception is logged on the main
            // thread only when this call did the disconnect.
            if (Lost(socket))
            {
                ThreadCommunicationServer.RunAction(() => Debug.LogException(e));
            }
        }
    }

    private void CutFrames()
    {
        int start = 0;
        while (m_nRecvBufferSize - start >= m_SocketMsgTool.GetMsgHeadLength())
        {
            // A frame is sizeof(uint), 4 bytes, plus the length GetMsgLength reads at start. For
            // example, with 20 bytes buffered and a length of 10, a 14-byte frame is cut and 6
            // bytes remain.
            long frameLength = sizeof(uint) + (long)m_SocketMsgTool.GetMsgLength(m_RecvBuffer, start);
            // A frame that could never fit in the buffer throws, and DoReceive treats the
            // connection as lost.
            if (frameLength > m_RecvBuffer.Length)
            {
                throw new InvalidOperationException("TCPClientWorker: frame of " + frameLength + " bytes");
            }
            if (m_nRecvBufferSize - start < frameLength)
            {
                break;
            }
            byte[] frame = new byte[frameLength];
            Buffer.BlockCopy(m_RecvBuffer, start, frame, 0, frame.Length);
            start += frame.Length;
            // When the immediate handler returns true it has consumed the frame; otherwise the
            // frame goes to the receive queue.
            if (OnRecvMsgImmediatelyHandle == null || !OnRecvMsgImmediatelyHandle(frame))
            {
                lock (m_RecvQueueLocker)
                {
                    m_RecvQueue.AddLast(frame);
                }
            }
        }
        // Moves the incomplete tail to the front so the next Receive appends after it.
        m_nRecvBufferSize -= start;
        Buffer.BlockCopy(m_RecvBuffer, start, m_RecvBuffer, 0, m_nRecvBufferSize);
    }
}
