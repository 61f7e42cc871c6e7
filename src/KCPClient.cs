using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kcp;
using UnityEngine;

/// <summary>
/// A connection to the game server over KCP (reliable UDP). Each KCP message carries exactly one
/// frame. UDP has no handshake: the connection counts as made when the server first answers (it
/// acknowledges an empty first message), and as lost when the socket reports an error (the port
/// closed) or KCP gives up resending. The callbacks run on worker and timer threads; NetManager
/// moves them to the main thread.
/// </summary>
public class KCPClient : SocketClientWorker
{
    private readonly uint m_Conv;
    private KcpConnection m_Kcp;
    private int m_ConnectReported;

    public KCPClient(SocketMsgTool tool, uint conv)
    {
        m_SocketMsgTool = tool;
        m_Conv = conv;
        m_RecvBuffer = new byte[65536];
    }

    public override void AsyncConnect(string ip, int port, Action<bool> connectHandler, Action disconnectHandler, int connectMillisecondsTimeout = 5000)
    {
        OnConnectHandler = connectHandler;
        OnDisconnectHandler = disconnectHandler;
        Socket socket = null;
        try
        {
            IPAddress address = IPHelper.GetIPAddress(ip);
            socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(new IPEndPoint(address, port));
            m_Kcp = new KcpConnection(m_Conv, (data, length) => socket.Send(data, 0, length, SocketFlags.None));
            m_Kcp.Send(new byte[0]);
            lock (m_SocketLocker)
            {
                m_Socket = socket;
            }
            m_TimerConnectTimeout = new System.Timers.Timer(connectMillisecondsTimeout);
            m_TimerConnectTimeout.AutoReset = false;
            m_TimerConnectTimeout.Elapsed += (sender, e) => Fail(socket);
            m_TimerConnectTimeout.Start();
            CreateThread();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            m_Socket = socket;
            Fail(socket);
        }
    }

    public override bool Connected()
    {
        lock (m_SocketLocker)
        {
            return m_Socket != null && !m_Kcp.IsDead;
        }
    }

    private bool ReportConnect(bool success)
    {
        if (Interlocked.Exchange(ref m_ConnectReported, 1) == 1)
        {
            return false;
        }
        if (m_TimerConnectTimeout != null)
        {
            m_TimerConnectTimeout.Stop();
        }
        if (OnConnectHandler != null)
        {
            OnConnectHandler(success);
        }
        return true;
    }

    // No answer in time, the port closed, or KCP gave up: close, and report a failed connect or a
    // lost connection, once. A worker closed meanwhile reports nothing.
    private void Fail(Socket socket)
    {
        lock (m_SocketLocker)
        {
            if (m_Socket != socket)
            {
                return;
            }
            m_Socket = null;
        }
        m_RunningSwitch = false;
        if (socket != null)
        {
            socket.Close();
        }
        if (!ReportConnect(false))
        {
            OnNetworkDisconnect();
        }
    }

    protected override void DoSend()
    {
        Socket socket = m_Socket;
        if (socket == null)
        {
            return;
        }
        try
        {
            lock (m_SendQueueLocker)
            {
                foreach (byte[] bytes in m_SendQueue)
                {
                    m_Kcp.Send(bytes);
                    m_TotalSendBytesNum += (ulong)bytes.Length;
                }
                m_SendQueue.Clear();
            }
            m_Kcp.Update(Environment.TickCount64);
        }
        catch (Exception)
        {
            Fail(socket);
        }
        if (m_Kcp.IsDead)
        {
            Fail(socket);
        }
    }

    protected override void DoReceive()
    {
        Socket socket = m_Socket;
        try
        {
            while (socket != null && socket.Poll(0, SelectMode.SelectRead))
            {
                int n = socket.Receive(m_RecvBuffer);
                if (m_Kcp.Input(m_RecvBuffer, n))
                {
                    ReportConnect(true);
                }
            }
            byte[] frame;
            while ((frame = m_Kcp.Receive()) != null)
            {
                m_TotalReceiveBytesNum += (ulong)frame.Length;
                if (OnRecvMsgImmediatelyHandle == null || !OnRecvMsgImmediatelyHandle(frame))
                {
                    lock (m_RecvQueueLocker)
                    {
                        m_RecvQueue.AddLast(frame);
                    }
                }
            }
        }
        catch (Exception)
        {
            Fail(socket);
        }
    }
}
