/*
 * Frames outgoing messages as a 4-byte length, a 16-bit message ID and the payload, optionally
 * RC4-encrypts everything after the length, and queues them on a TCP or KCP socket worker.
 * Incoming frames are pulled by the static DispatchMsg, which gives each registered instance a
 * time slice, unpacks them and routes each to a process-wide C# listener and then, unless that
 * listener blocks it, to a Lua function. A second, per-instance handler table is handed to the
 * worker through OnRecvMsgImmediatelyHandle and sees raw frames outside the Dispatch path.
 * Reliable messages are wrapped with a sequence number, cached until acknowledged and resent by
 * SendAllCacheImportantData, while incoming reliable messages are delivered only in sequence
 * order. AsyncConnect must run before sending, and it is what registers the instance for dispatch
 * and statistics.
 */
using Framework;
using LuaInterface;
using MSG;
using ProtoBuf;
using SLua;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 处理网络消息
/// 1、消息的加密，解密
/// 2、消息的处理，分发
/// </summary>
public class NetManager
{
    /// <summary>
    /// Replaced on every AsyncConnect; all sends go through it, and Dispatch reads from it only
    /// while it reports Connected.
    /// </summary>
    private SocketClientWorker m_SocketClientWorker = null;
    /// <summary>
    /// Called with three arguments: message ID, payload as a Lua string, and payload length.
    /// </summary>
    private LuaFunction m_ReceiveHandle = null;         // Lua接收消息
    /// <summary>
    /// Supplies the header length used to size packed frames and is handed to every worker this
    /// instance creates.
    /// </summary>
    private IOGameSocketMsgTool m_MsgTool = new IOGameSocketMsgTool();
    /// <summary>
    /// Reader reused by every UnPack call; it is reset from each new frame, so it carries nothing
    /// between messages.
    /// </summary>
    private BytesStream m_Stream = new BytesStream();
    /// <summary>
    /// Invoked by Timeout; while it is null, Timeout does nothing.
    /// </summary>
    public System.Action m_TimeoutAction = null;

    #region 消息即时处理
    /// <summary>
    /// One registration: the callback plus the flag that, once the callback has run, decides
    /// whether the message is withheld from further dispatch.
    /// </summary>
    class MsgHandler
    {
        public System.Action<byte[]> handler;
        public bool isBlock; // 是否阻止CS层派发
    }
    /// <summary>
    /// Fixed 8192-byte copy target for immediate handling; longer frames are truncated to this size
    /// and an error is logged.
    /// </summary>
    private byte[] m_ImmediatelyHandleBuffer = new byte[8192];
    private BytesStream m_ImmediatelyHandleStream = new BytesStream();
    /// <summary>
    /// Per instance and keyed by message ID; add, remove and the lookup in
    /// OnRecvMsgImmediatelyHandle all take a lock on this dictionary.
    /// </summary>
    private Dictionary<int, MsgHandler> m_MsgImmediatelyHandler = new Dictionary<int, MsgHandler>();
    #endregion

    #region 数据加密
    /// <summary>
    /// When true, Pack encrypts and both unpack paths decrypt with the keys below, so SetRC4Key
    /// must run first; a null key makes the RC4 call throw.
    /// </summary>
    public bool m_IsUseEncryption = false;              // 数据加密
    public byte[] m_ClientSendRC4Key = null;            // 客户端发送消息加解密Key
    public byte[] m_ClientReceiveRC4Key = null;         // 客户端接收消息加解密Key
    #endregion

    #region 重要数据
    /// <summary>
    /// Everything needed to rebuild a reliable message for resending: its original ID, payload
    /// reference, length and queue priority.
    /// </summary>
    class ImportantData
    {
        public int msgID;
        public byte[] data;
        public int dataLength;
        public bool urgency;
    }
    /// <summary>
    /// Reliable messages that have been sent but not yet acknowledged, keyed by sequence number; an
    /// entry leaves only when a matching ack arrives.
    /// </summary>
    private Dictionary<uint, ImportantData> m_DictImportantData = new Dictionary<uint, ImportantData>();
    /// <summary>
    /// Static, so all NetManager instances draw sequence numbers from one counter that starts at 0.
    /// </summary>
    private static uint s_ImportantDataSeq = 0;     // 可靠传输序列
    /// <summary>
    /// The next sequence number expected from the server, shared by all instances; only an incoming
    /// packet carrying exactly this value is delivered and advances it.
    /// </summary>
    private static uint s_ImportantDataAck = 0;     // 可靠传输已知序列
    #endregion

    #region KCP
    /// <summary>
    /// Read only when AsyncConnect builds a worker, so it must be set through SetKcpMode or
    /// CreateKCP beforehand.
    /// </summary>
    private bool m_IsKcp = false;
    private uint m_KcpConv = 0;
    #endregion
    
    #region Static
    /// <summary>
    /// Instances visited by DispatchMsg, CloseAll and the statistics getters; AsyncConnect adds to
    /// it and Disconnect removes from it.
    /// </summary>
    static List<NetManager> m_ListNetManager = new List<NetManager>();
    /// <summary>
    /// Process-wide listeners keyed by message ID, consulted before Lua on the dispatch path; each
    /// ID holds one handler.
    /// </summary>
    static Dictionary<int, MsgHandler> m_MsgHandler = new Dictionary<int, MsgHandler>();
    #endregion

    public NetManager()
    {
    }

    /// <summary>
    /// Tears down any previous worker, builds a new one of the chosen transport and starts
    /// connecting. The connect and disconnect callbacks are routed through
    /// ThreadCommunicationServer.RunAction instead of being called by the worker directly.
    /// </summary>
    public void AsyncConnect(string ip, int port, Action<bool> connectAction, Action networkDisconnectAction, LuaFunction receiveAction, int connectMillisecondsTimeout = 5000)
    {
        if (m_SocketClientWorker != null)
        {
            // Callbacks are detached before Close, so the old connection's teardown cannot report
            // into the handlers being installed now.
            m_SocketClientWorker.OnConnectHandler = null;
            m_SocketClientWorker.OnDisconnectHandler = null;
            m_SocketClientWorker.OnRecvMsgImmediatelyHandle = null;
            m_SocketClientWorker.Close();
        }

        // TCP连接还是Kcp连接
        if (!m_IsKcp)
        {
            m_SocketClientWorker = new TCPClientWorker(m_MsgTool);
        }
        else
        {
            m_SocketClientWorker = new KCPClient(m_MsgTool, m_KcpConv);
        }

        // Hooked before connecting, so the immediate-handler table sees frames from the very first
        // one received.
        m_SocketClientWorker.OnRecvMsgImmediatelyHandle = OnRecvMsgImmediatelyHandle;

        Action<bool> connectActionWrap = (result) =>
        {
            ThreadCommunicationServer.RunAction(connectAction, result);
        };
        Action networkDisconnectActionWrap = () =>
        {
            ThreadCommunicationServer.RunAction(networkDisconnectAction);
        };
        m_ReceiveHandle = receiveAction;
        m_SocketClientWorker.AsyncConnect(ip, port, connectActionWrap, networkDisconnectActionWrap, connectMillisecondsTimeout);
        // Reconnecting the same instance must not register it twice; otherwise DispatchMsg would
        // visit it twice and the statistics would count it twice.
        if (!m_ListNetManager.Contains(this))
        {
            m_ListNetManager.Add(this);
        }
    }
    
    /// <summary>
    /// Sends from native memory as a normal message: not urgent and not reliable.
    /// </summary>
    public void SendBufferWithPtr(int msgID, IntPtr buffer, int length)
    {
        SendBufferWithPtr(msgID, buffer, length, false, false);
    }

    public void SendBufferWithPtr(int msgID, IntPtr buffer, int length, bool urgency, bool isImportant)
    {
        // A zero pointer is accepted only with length 0, which sends a header-only message; a zero
        // pointer with a positive length is logged and nothing is sent.
        if (buffer == IntPtr.Zero && length > 0)
        {
            string error = string.Format("NetManager.SendBufferWithPtr:数据错误，msg id {0} length {1}",
                msgID, length);
            Debug.LogError(error);
            return;
        }

        if (buffer != IntPtr.Zero)
        {
            byte[] data = new byte[length];
            // The bytes are copied into a managed array before framing, so the native buffer is no
            // longer read after this call.
            Marshal.Copy(buffer, data, 0, length);
            SendBuffer(msgID, data, length, urgency, isImportant);
        }
        else
        {
            SendBuffer(msgID, null, 0, urgency, isImportant);
        }
    }

    /// <summary>
    /// Reliable messages take the next static sequence number and are cached until acknowledged;
    /// other messages are framed and queued once. Any exception, including one from a missing
    /// worker, is logged instead of thrown.
    /// </summary>
    [DoNotToLua]
    public void SendBuffer(int msgID, byte[] data, int dataLength, bool urgency = false, bool isImportant = false)
    {
        try
        {
            if (isImportant)
            {
                // Post-increment: the first reliable message from any instance uses 0, the next
                // uses 1, and so on.
                SendImportantBuffer(s_ImportantDataSeq++, msgID, data, dataLength, urgency);
            }
            else
            {
                byte[] sendBytes = Pack(msgID, data, dataLength);
                // Pack returns null when framing failed, and in that case nothing is sent.
                if (sendBytes != null)
                {
                    m_SocketClientWorker.Send(sendBytes, urgency);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Frames the message normally, wraps that whole frame with its sequence number in an
    /// Important_Packet_Req, and frames the wrapper again under C2S_ImportantPacketReq. With
    /// encryption on, the inner frame is encrypted once by its own Pack and again as part of the
    /// wrapper.
    /// </summary>
    [DoNotToLua]
    public void SendImportantBuffer(uint seq, int msgID, byte[] data, int dataLength, bool urgency = false)
    {
        byte[] sendBytes = Pack(msgID, data, dataLength);
        MemoryStream stream = new MemoryStream();
        Important_Packet_Req packetReq = new Important_Packet_Req();
        packetReq.seq = seq;
        packetReq.data = sendBytes;
        Serializer.Serialize(stream, packetReq);
        // GetBuffer can include spare capacity, so Position is passed as the real serialized
        // length.
        sendBytes = Pack((int)MSG.MSG.C2S_ImportantPacketReq, stream.GetBuffer(), (int)stream.Position);
        if (sendBytes != null)
        {
            m_SocketClientWorker.Send(sendBytes, urgency);
            // Cached only after the send is queued; resends through SendAllCacheImportantData
            // reuse the same seq and leave the existing entry untouched.
            CacheImportantData(seq, msgID, data, dataLength, urgency);
        }
    }



    /// <summary>
    /// Layout for msgID 7 with 10 payload bytes: Int32 12 (the ID plus the payload), then UInt16 7,
    /// then the 10 bytes. Encryption runs from offset 4, past the length field, to the write
    /// position, so the receiver can read the length before decrypting. Returns null if anything
    /// throws.
    /// </summary>
    private byte[] Pack(int msgID, byte[] bytes, int dataLength)
    {
        try
        {
            // A dataLength of 0 with a non-empty array means the whole array is sent: 5 bytes
            // passed with length 0 are framed as length 5.
            if (bytes != null && bytes.Length > 0 && dataLength == 0)
            {
                dataLength = bytes.Length;
            }
            
            int packLength = m_MsgTool.GetMsgHeadLength() + dataLength;
            BytesStream stream = new BytesStream(packLength);
            stream.Write(dataLength + 2); // 消息长度 消息ID + 数据长度(+2)
            stream.Write((ushort)msgID);
            // A null or empty payload writes no body, which leaves a length of 2 covering the ID
            // alone.
            if (bytes != null && bytes.Length > 0)
            {
                stream.Write(bytes, 0, dataLength);
            }
            
            if (m_IsUseEncryption)
            {
                RC4.Encrypt(ref stream.Buffer, 4, stream.Pos, m_ClientSendRC4Key);
            }
            return stream.Buffer;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Reverses Pack: it reads the length, decrypts exactly that many following bytes, then reads
    /// the 16-bit ID and size minus 2 payload bytes. A frame with length 12 yields 10 bytes of
    /// msgData.
    /// </summary>
    private void UnPack(byte[] data, out int msgID, out byte[] msgData)
    {
        m_Stream.RestBytes(data, 0);
        int size = m_Stream.ReadInt32();
        if (m_IsUseEncryption)
        {
            // Decrypt takes an end offset, hence Pos plus size, which covers the ID and the
            // payload.
            RC4.Decrypt(ref m_Stream.Buffer, m_Stream.Pos, m_Stream.Pos+size, m_ClientReceiveRC4Key);
        }
        msgID = m_Stream.ReadUInt16();
        msgData = m_Stream.ReadBytes(size - 2);
    }

    /// <summary>
    /// Drains the worker's receive queue until it is empty or SystemConfig.MaxTimeForNetPerFrame
    /// has elapsed; frames left over wait for the next DispatchMsg.
    /// </summary>
    private void Dispatch()
    {
        if (m_SocketClientWorker != null && m_SocketClientWorker.Connected())
        {
            float timeMark = Time.realtimeSinceStartup;
            // The time budget is checked before each frame, so at least one frame is handled
            // whenever the budget is positive, however long that frame takes.
            while (Time.realtimeSinceStartup - timeMark < SystemConfig.MaxTimeForNetPerFrame)
            {
                byte[] data = m_SocketClientWorker.Recv();
                if (data == null || data.Length == 0)
                {
                    break;
                }
                
                HandleReceiveMsg(data);
            }
        }
    }

    /// <summary>
    /// Reliability control messages are consumed here and never reach listeners or Lua; every other
    /// ID goes to HandleReceiveMsgImp. A malformed frame is logged and skipped without stopping
    /// Dispatch.
    /// </summary>
    private void HandleReceiveMsg(byte[] data)
    {
        try
        {
            int msgID = 0;
            byte[] msgData = null;
            UnPack(data, out msgID, out msgData);

            if (msgID == (int)MSG.MSG.C2S_ImportantPacketResp)
            {
                OnMsgC2SImportantPacketResp(msgData);
            }
            else if (msgID == (int)MSG.MSG.S2C_ImportantPacketReq)
            {
                OnMsgS2CImportantPacketReq(msgData);
            }
            else
            {
                HandleReceiveMsgImp(msgID, msgData);
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// A static listener for the ID runs first; if it ran and is marked blocking, Lua never sees
    /// the message. Otherwise the Lua function receives the ID, the payload string and the length
    /// under a traceback handler.
    /// </summary>
    private void HandleReceiveMsgImp(int msgID, byte[] msgData)
    {
        if (TriggerMsgEvent(msgID, msgData))
        {
            return;
        }

        if (m_ReceiveHandle != null)
        {
            var L = m_ReceiveHandle.L;
            // pushTry leaves a traceback function on the stack and returns its index, which serves
            // as pcall's error handler and is removed afterwards.
            int top = LuaObject.pushTry(L);
            LuaObject.pushValue(L, msgID);
            if (msgData != null && msgData.Length > 0)
            {
                LuaInterface.LuaDLL.lua_pushlstring(L, msgData, msgData.Length);
                LuaObject.pushValue(L, msgData.Length);
            }
            else
            {
                // An empty payload still pushes an empty string and 0, so the Lua side always
                // receives three arguments.
                LuaInterface.LuaDLL.lua_pushlstring(L, null, 0);
                LuaObject.pushValue(L, 0);
            }

            bool ret = m_ReceiveHandle.pcall(3, top);
            LuaInterface.LuaDLL.lua_remove(L, top);   /* remove traceback function */
            if (ret)
            {
                LuaState state = LuaState.get(L);
                // pop res = 2 from base = top -1;
                state.topObjects(top - 1);
            }
        }
    }

    /// <summary>
    /// Unregisters first, so DispatchMsg and the statistics stop visiting this instance. It also
    /// clears the disconnect callback, so a requested close is not reported as a network drop; the
    /// connect and immediate-handle callbacks stay attached.
    /// </summary>
    public void Disconnect()
    {
        try
        {
            Debug.Log("NetManager.Disconnect");
            m_ListNetManager.Remove(this);
            if (m_SocketClientWorker != null)
            {
                m_SocketClientWorker.OnDisconnectHandler = null;
                m_SocketClientWorker.Close();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void Timeout()
    {
        if (m_TimeoutAction != null)
        {
            m_TimeoutAction();
        }
    }

    /// <summary>
    /// Takes effect only at the next AsyncConnect; an existing worker keeps its transport.
    /// </summary>
    public void SetKcpMode(bool isKcp, uint conv)
    {
        m_IsKcp = isKcp;
        m_KcpConv = conv;
    }

    /// <summary>
    /// Each registered instance gets its own full time budget, so the total time per call grows
    /// with the number of connections.
    /// </summary>
    public static void DispatchMsg()
    {
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            netManager.Dispatch();
        }
    }

    public static NetManager Create()
    {
        return new NetManager();
    }

    /// <summary>
    /// Same as Create, except that the next AsyncConnect builds a KCP worker with conv.
    /// </summary>
    public static NetManager CreateKCP(uint conv)
    {
        NetManager netManager = new NetManager();
        netManager.m_IsKcp = true;
        netManager.m_KcpConv = conv;
        return netManager;
    }
    /// <summary>
    /// Closes every registered worker without raising disconnect callbacks, then empties the list
    /// so DispatchMsg has nothing left to visit.
    /// </summary>
    public static void CloseAll()
    {
        Debug.Log("NetManager.CloseAll");
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            netManager.m_SocketClientWorker.OnDisconnectHandler = null;
            netManager.m_SocketClientWorker.Close();
        }
        m_ListNetManager.Clear();
    }

    /// <summary>
    /// Sums only registered instances, so the traffic of a disconnected instance drops out of this
    /// total and the ones below.
    /// </summary>
    public static ulong GetTotalReceiveByteNum()
    {
        ulong total = 0;
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            SocketClientWorker socketClientWorker = netManager.m_SocketClientWorker;
            total += socketClientWorker.GetTotalReceiveByteNum();
        }
        return total;
    }

    public static ulong GetTotalSendByteNum()
    {
        ulong total = 0;
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            SocketClientWorker socketClientWorker = netManager.m_SocketClientWorker;
            total += socketClientWorker.GetTotalSendByteNum();
        }
        return total;
    }

    public static long GetTotalRecvQueueNum()
    {
        long total = 0;
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            SocketClientWorker socketClientWorker = netManager.m_SocketClientWorker;
            total += socketClientWorker.GetRecvQueueNum();
        }
        return total;
    }

    public static long GetTotalSendQueueNum()
    {
        long total = 0;
        for (int i = 0; i < m_ListNetManager.Count; ++i)
        {
            NetManager netManager = m_ListNetManager[i];
            SocketClientWorker socketClientWorker = netManager.m_SocketClientWorker;
            total += socketClientWorker.GetSendQueueNum();
        }
        return total;
    }

    /// <summary>
    /// One listener per ID for the whole process: a second registration overwrites the handler and
    /// flag and logs an error. isBlock defaults to true, so by default Lua does not see messages
    /// that have a C# listener.
    /// </summary>
    public static void AddListener(int msgID, Action<byte[]> handler, bool isBlock = true)
    {
        if (m_MsgHandler.ContainsKey(msgID) == false)
        {
            MsgHandler msgHandler = new MsgHandler();
            msgHandler.handler = handler;
            msgHandler.isBlock = isBlock;
            m_MsgHandler.Add(msgID, msgHandler);
        }
        else
        {
            m_MsgHandler[msgID].handler = handler;
            m_MsgHandler[msgID].isBlock = isBlock;
            Debug.LogError(string.Format("NetManager.AddListener: 消息ID {0}重复", msgID));
        }
    }

    /// <summary>
    /// Removes the registration for the ID, whatever handler it holds.
    /// </summary>
    public static void RemoveListener(int msgID, Action<byte[]> handler)
    {
        if (m_MsgHandler.ContainsKey(msgID))
        {
            m_MsgHandler.Remove(msgID);
        }
    }

    /// <summary>
    /// Changes only the flag; an unknown ID is logged and no entry is created.
    /// </summary>
    public static void SetMsgHandlerCSBlockState(int msgID, bool isBlock)
    {
        if (m_MsgHandler.ContainsKey(msgID))
        {
            m_MsgHandler[msgID].isBlock = isBlock;
        }
        else
        {
            Debug.LogError(string.Format("NetManager.NetManager.SetMsgHandlerBlockState : 消息ID {0}不存在", msgID));
        }
    }

    /// <summary>
    /// Returns the handler's isBlock only after the handler has run without throwing. No
    /// registration, a null handler or an exception all give false, which lets Lua receive the
    /// message.
    /// </summary>
    static bool TriggerMsgEvent(int msgID, byte[] data)
    {
        if (m_MsgHandler.ContainsKey(msgID))
        {
            try
            {
                var msgHandler = m_MsgHandler[msgID];
                if (msgHandler.handler != null)
                {
                    msgHandler.handler(data);
                    return msgHandler.isBlock;
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        return false;
    }

    #region 数据加密
    //生成CreateHandle的随机值，客户端发送消息，服务器会判断此值
    public int GenerateEncryptionRandomSeed()
    {
        // Four bytes from the cryptographic generator become an int over the full range, negative
        // values included.
        byte[] seedBytes = new byte[4];
        RandomNumberGenerator.Create().GetBytes(seedBytes);
        return BitConverter.ToInt32(seedBytes, 0);
    }

    /// <summary>
    /// Masks each int, then uses the UTF-8 bytes of its decimal text as the key: a masked value of
    /// 1234 gives the four bytes of the text 1234. ToString always yields at least one digit, so
    /// the key is never empty, which RC4's index modulo key length requires.
    /// </summary>
    public void SetRC4Key(int sendKey, int receiveKey)
    {
        sendKey = sendKey & 0x58DCAAEF;
        receiveKey = receiveKey & 0x58DCAB4F;

        m_ClientSendRC4Key = Encoding.UTF8.GetBytes(sendKey.ToString());
        m_ClientReceiveRC4Key = Encoding.UTF8.GetBytes(receiveKey.ToString());
    }

    /// <summary>
    /// Plain sum of the byte values: the bytes 1, 2 and 255 give 258.
    /// </summary>
    public int GetCheckCode(byte[] data)
    {
        int checkCode = 0;
        for (int i = 0; i < data.Length; ++i)
        {
            checkCode += data[i];
        }
        return checkCode;
    }
    #endregion

    #region 消息即时处理
    /// <summary>
    /// Per instance, unlike AddListener. A duplicate ID overwrites the handler and flag and logs an
    /// error. A null handler is logged but still stored; at receive time it is skipped and the
    /// frame is not blocked.
    /// </summary>
    public void AddImmediatelyHandle(int msgID, Action<byte[]> handler, bool isBlock = true)
    {
        if (handler == null)
        {
            Debug.LogError(string.Format("NetManager.AddImmediatelyHandle: 消息ID {0} handler is null", msgID));
        }

        if (m_MsgImmediatelyHandler.ContainsKey(msgID) == false)
        {
            MsgHandler msgHandler = new MsgHandler();
            msgHandler.handler = handler;
            msgHandler.isBlock = isBlock;
            lock (m_MsgImmediatelyHandler)
            {
                m_MsgImmediatelyHandler.Add(msgID, msgHandler);
            }
        }
        else
        {
            m_MsgImmediatelyHandler[msgID].handler = handler;
            m_MsgImmediatelyHandler[msgID].isBlock = isBlock;
            Debug.LogError(string.Format("NetManager.AddImmediatelyHandle: 消息ID {0}重复", msgID));
        }
    }

    /// <summary>
    /// Removes the registration for the ID, whatever handler it holds.
    /// </summary>
    public void RemoveImmediatelyHandle(int msgID, Action<byte[]> handler)
    {
        if (m_MsgImmediatelyHandler.ContainsKey(msgID))
        {
            lock (m_MsgImmediatelyHandler)
            {
                m_MsgImmediatelyHandler.Remove(msgID);
            }
        }
    }

    public void SetImmediatelyHandleState(int msgID, bool isBlock)
    {
        if (m_MsgImmediatelyHandler.ContainsKey(msgID))
        {
            m_MsgImmediatelyHandler[msgID].isBlock = isBlock;
        }
        else
        {
            Debug.LogError(string.Format("NetManager.NetManager.SetImmediatelyHandleState : 消息ID {0}不存在", msgID));
        }
    }

    /// <summary>
    /// Decrypts and reads a private copy of the raw frame, so the original array stays as received
    /// for the normal path. Returns the matched handler's isBlock, and false when there are no
    /// handlers, no match, a null handler or any exception. Logging goes through
    /// ThreadCommunicationServer.RunAction.
    /// </summary>
    private bool OnRecvMsgImmediatelyHandle(byte[] data)
    {
        try
        {
            // With nothing registered, the frame is neither copied nor decrypted.
            if (m_MsgImmediatelyHandler.Count == 0)
            {
                return false;
            }

            // At most 8192 bytes are copied: a 10000-byte frame is cut to 8192 and logged, and
            // parsing continues on the truncated copy.
            int msgSize = Mathf.Min(data.Length, m_ImmediatelyHandleBuffer.Length);
            System.Array.Copy(data, 0, m_ImmediatelyHandleBuffer, 0, msgSize);

            // 消息长度过大
            if (msgSize == m_ImmediatelyHandleBuffer.Length &&
                data.Length > msgSize)
            {
                Action work = () =>
                {
                    Debug.LogErrorFormat("NetManager.OnRecvMsgImmediatelyHandle: 消息长度{0}过大", msgSize);
                };
                ThreadCommunicationServer.RunAction(work);
            }

            m_ImmediatelyHandleStream.RestBytes(m_ImmediatelyHandleBuffer, 0);
            int size = m_ImmediatelyHandleStream.ReadInt32();
            if (m_IsUseEncryption)
            {
                RC4.Decrypt(ref m_ImmediatelyHandleStream.Buffer, m_ImmediatelyHandleStream.Pos, m_ImmediatelyHandleStream.Pos + size, m_ClientReceiveRC4Key);
            }
            int msgID = m_ImmediatelyHandleStream.ReadUInt16();
            MsgHandler msgHandler = null;
            lock (m_MsgImmediatelyHandler)
            {
                m_MsgImmediatelyHandler.TryGetValue(msgID, out msgHandler);
            }
            if (msgHandler != null)
            {
                try
                {
                    if (msgHandler.handler != null)
                    {
                        // The payload is read only once a handler exists, so unmatched IDs cost
                        // just the header read.
                        byte[] msgData = m_ImmediatelyHandleStream.ReadBytes(size - 2);
                        msgHandler.handler(msgData);
                        return msgHandler.isBlock;
                    }
                }
                catch (Exception ex)
                {
                    Action work = () =>
                    {
                        Debug.LogException(ex);
                    };
                    ThreadCommunicationServer.RunAction(work);
                }
            }
        }
        catch (Exception ex)
        {
            Action work = () =>
            {
                Debug.LogException(ex);
            };
            ThreadCommunicationServer.RunAction(work);
        }

        return false;
    }

    #endregion

    #region 可靠数据传输
    /// <summary>
    /// Stores the caller's payload array itself, not a copy, so the caller must not change it
    /// before the ack arrives. An existing seq is never overwritten.
    /// </summary>
    private void CacheImportantData(uint seq, int msgID, byte[] data, int dataLength, bool urgency)
    {
        if (m_DictImportantData.ContainsKey(seq) == false)
        {
            ImportantData importantData = new ImportantData();
            importantData.msgID = msgID;
            importantData.data = data;
            importantData.dataLength = dataLength;
            importantData.urgency = urgency;
            m_DictImportantData.Add(seq, importantData);
        }
    }

    private void RemoveReceivedImportantData(uint seq)
    {
        if (m_DictImportantData.ContainsKey(seq))
        {
            m_DictImportantData.Remove(seq);
        }
    }

    /// <summary>
    /// The server's ack carries the seq of a reliable message it received, and that entry is
    /// dropped from the resend cache. An ack for an unknown seq changes nothing.
    /// </summary>
    private void OnMsgC2SImportantPacketResp(byte[] msgData)
    {
        MemoryStream ms = new MemoryStream(msgData);
        var packetResp = Serializer.Deserialize<MSG.Important_Packet_Resp>(ms);
        RemoveReceivedImportantData(packetResp.ack);
    }

    /// <summary>
    /// Delivers server reliable messages strictly in order. With local ack 3, seq 3 is delivered,
    /// the counter becomes 4 and 3 is acknowledged. Seq 2, already delivered, is only acknowledged
    /// again. Seq 5 is logged and dropped without an ack.
    /// </summary>
    private void OnMsgS2CImportantPacketReq(byte[] data)
    {
        MemoryStream ms = new MemoryStream(data);
        var packetReq = Serializer.Deserialize<MSG.Important_Packet_Req>(ms);
        if (packetReq.seq > s_ImportantDataAck)
        {
            Debug.LogErrorFormat("NetManager.OnMsgS2CImportantPacketReq: local ack {0}, server seq {1}",
                s_ImportantDataAck, packetReq.seq);
            return;
        }
        // A matching seq with null data is acknowledged but does not advance the counter.
        if (packetReq.seq == s_ImportantDataAck && packetReq.data != null)
        {
            int msgID = 0;
            byte[] msgData = null;
            UnPack(packetReq.data, out msgID, out msgData);
            HandleReceiveMsgImp(msgID, msgData);
            s_ImportantDataAck++;
        }

        MemoryStream msStream = new MemoryStream();
        MSG.Important_Packet_Resp packetResp = new Important_Packet_Resp();
        packetResp.ack = packetReq.seq;
        Serializer.Serialize(msStream, packetResp);
        // Acknowledges the seq that was received, not the updated counter, and sends it as a plain
        // non-reliable message.
        SendBuffer((int)MSG.MSG.S2C_ImportantPacketResp, msStream.GetBuffer(), (int)msStream.Position, false);
    }

    /// <summary>
    /// Resends every unacknowledged reliable message with its original seq, ID and priority, in
    /// dictionary enumeration order rather than by seq. The dictionary is not modified during the
    /// loop, because CacheImportantData skips seqs that are already present.
    /// </summary>
    public void SendAllCacheImportantData()
    {
        var iter = m_DictImportantData.GetEnumerator();
        while (iter.MoveNext())
        {
            var value = iter.Current.Value;
            SendImportantBuffer(iter.Current.Key, value.msgID, value.data, value.dataLength, value.urgency);
        }
    }
    #endregion

    /// <summary>
    /// Logs the bytes from index up to end, exclusive, as space-separated decimal values under a
    /// title line, at error level.
    /// </summary>
    private void PrintData(byte[] data, int index, int end, string title)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(title);
        for (int i = index; i < end; ++i)
        {
            sb.AppendFormat("{0} ", data[i]);
        }
        Debug.LogError(sb.ToString());
    }
}
