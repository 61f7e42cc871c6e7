// Stands in for the KCP reliable-UDP library that the game's KCPClient runs on (a small protocol of our own).
//
// Wire format (ours, little-endian), one segment per UDP datagram:
//   conv:u32 | cmd:u8 | frg:u16 | sn:u32 | una:u32 | data (rest of the datagram, at most Mss bytes)
// - conv: conversation id; a datagram whose conv differs is ignored.
// - cmd 1 PUSH: data segment number sn. A message is cut into fragments with consecutive sn;
//   frg counts the fragments of the same message that still follow (0 = last one).
// - cmd 2 ACK: acknowledges segment sn (no data).
// - una (in every segment): the sender has received every segment below una (cumulative ack).
// A PUSH is resent until acked, after Rto ms doubled per try (up to 8x); after MaxTransmit sends
// the connection counts as dead. Messages are delivered whole and in order by Receive().
using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace Kcp
{
    public sealed class KcpConnection
    {
        public const int Mss = 1200;
        const int HeaderSize = 15;
        const int SendWindow = 128;
        const int RecvWindow = 1024;
        const int Rto = 200;
        const int MaxTransmit = 12;
        const byte CmdPush = 1;
        const byte CmdAck = 2;

        class Segment
        {
            public uint Sn;
            public ushort Frg;
            public byte[] Data;
            public long ResendAt;
            public int Transmits;
        }

        readonly object m_Lock = new object();
        readonly Action<byte[], int> m_Output;
        readonly Queue<Segment> m_SendQueue = new Queue<Segment>();
        readonly List<Segment> m_InFlight = new List<Segment>();
        readonly Dictionary<uint, Segment> m_RecvBuffer = new Dictionary<uint, Segment>();
        readonly List<byte[]> m_Partial = new List<byte[]>();
        readonly Queue<byte[]> m_Messages = new Queue<byte[]>();
        uint m_SendNext;
        uint m_RecvNext;

        public uint Conv { get; }

        // True once a segment went unacknowledged MaxTransmit times: the peer is gone.
        public bool IsDead { get; private set; }

        // output(datagram, length) puts one datagram on the wire.
        public KcpConnection(uint conv, Action<byte[], int> output)
        {
            Conv = conv;
            m_Output = output;
        }

        public static bool TryPeekConv(byte[] datagram, int count, out uint conv)
        {
            conv = count >= HeaderSize ? BinaryPrimitives.ReadUInt32LittleEndian(datagram) : 0;
            return count >= HeaderSize;
        }

        // Queues one message; it is put on the wire by the next Update.
        public void Send(byte[] message)
        {
            lock (m_Lock)
            {
                int count = Math.Max(1, (message.Length + Mss - 1) / Mss);
                if (count > ushort.MaxValue + 1)
                {
                    throw new ArgumentException("message too long");
                }
                for (int i = 0; i < count; i++)
                {
                    int offset = i * Mss;
                    byte[] data = new byte[Math.Min(Mss, message.Length - offset)];
                    Buffer.BlockCopy(message, offset, data, 0, data.Length);
                    m_SendQueue.Enqueue(new Segment { Sn = m_SendNext++, Frg = (ushort)(count - 1 - i), Data = data });
                }
            }
        }

        // Feeds one received datagram. Returns false if it is not a segment of this conversation.
        public bool Input(byte[] datagram, int count)
        {
            uint conv;
            if (!TryPeekConv(datagram, count, out conv) || conv != Conv)
            {
                return false;
            }
            byte cmd = datagram[4];
            ushort frg = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(datagram, 5, 2));
            uint sn = BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(datagram, 7, 4));
            uint una = BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(datagram, 11, 4));
            lock (m_Lock)
            {
                m_InFlight.RemoveAll(s => s.Sn < una || (cmd == CmdAck && s.Sn == sn));
                if (cmd != CmdPush)
                {
                    return cmd == CmdAck;
                }
                if (sn >= m_RecvNext + RecvWindow)
                {
                    return true;
                }
                if (sn >= m_RecvNext && !m_RecvBuffer.ContainsKey(sn))
                {
                    byte[] data = new byte[count - HeaderSize];
                    Buffer.BlockCopy(datagram, HeaderSize, data, 0, data.Length);
                    m_RecvBuffer[sn] = new Segment { Sn = sn, Frg = frg, Data = data };
                }
                Segment next;
                while (m_RecvBuffer.TryGetValue(m_RecvNext, out next))
                {
                    m_RecvBuffer.Remove(m_RecvNext++);
                    m_Partial.Add(next.Data);
                    if (next.Frg == 0)
                    {
                        int length = 0;
                        foreach (byte[] part in m_Partial)
                        {
                            length += part.Length;
                        }
                        byte[] message = new byte[length];
                        int offset = 0;
                        foreach (byte[] part in m_Partial)
                        {
                            Buffer.BlockCopy(part, 0, message, offset, part.Length);
                            offset += part.Length;
                        }
                        m_Partial.Clear();
                        m_Messages.Enqueue(message);
                    }
                }
                Output(CmdAck, 0, sn, null);
            }
            return true;
        }

        // Sends new segments the window allows and resends the overdue ones. nowMs: any steady ms clock.
        public void Update(long nowMs)
        {
            lock (m_Lock)
            {
                foreach (Segment s in m_InFlight)
                {
                    if (nowMs >= s.ResendAt)
                    {
                        if (s.Transmits >= MaxTransmit)
                        {
                            IsDead = true;
                            return;
                        }
                        Transmit(s, nowMs);
                    }
                }
                while (m_InFlight.Count < SendWindow && m_SendQueue.Count > 0)
                {
                    Segment s = m_SendQueue.Dequeue();
                    m_InFlight.Add(s);
                    Transmit(s, nowMs);
                }
            }
        }

        // The next whole message in order, or null.
        public byte[] Receive()
        {
            lock (m_Lock)
            {
                return m_Messages.Count > 0 ? m_Messages.Dequeue() : null;
            }
        }

        void Transmit(Segment s, long nowMs)
        {
            s.ResendAt = nowMs + (Rto << Math.Min(s.Transmits, 3));
            s.Transmits++;
            Output(CmdPush, s.Frg, s.Sn, s.Data);
        }

        void Output(byte cmd, ushort frg, uint sn, byte[] data)
        {
            int length = data == null ? 0 : data.Length;
            byte[] datagram = new byte[HeaderSize + length];
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(datagram, 0, 4), Conv);
            datagram[4] = cmd;
            BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(datagram, 5, 2), frg);
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(datagram, 7, 4), sn);
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(datagram, 11, 4), m_RecvNext);
            if (length > 0)
            {
                Buffer.BlockCopy(data, 0, datagram, HeaderSize, length);
            }
            m_Output(datagram, datagram.Length);
        }
    }
}
