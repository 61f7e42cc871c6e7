// Stands in for the game's battle server and web server: answers ping/time, acks reliable packets, echoes every other frame.
//
// Command line (everything on 127.0.0.1 only):
//   dotnet run --project stubs/GameServer -- --port 9000 --http 9001 --www <folder> [--rc4 <sendInt>,<recvInt>]
//   --port  TCP and KCP-over-UDP (stubs/Kcp) port
//   --http  HTTP port: GET serves files under --www, POST answers with the request body
//   --rc4   the two ints Lua hands to NetManager.SetRC4Key(send, recv) (one int = both). The server masks them the
//           same way, decrypts what the client sends with the client's send key and encrypts replies with its
//           receive key. Without --rc4 frames are plain.
// Stops on Ctrl+C, SIGTERM or end of stdin (keep stdin open when running it in the background).
// Logs one line per connection and per frame.
//
// Frame: len:u32 | id:u16 | payload (little-endian; len counts id+payload). RC4 covers id+payload and restarts
// for every frame. Over KCP the frames travel as the bytes of KcpConnection messages (conv from the first datagram).
// Protobuf payloads are encoded by hand (varints, field numbers below):
//   100 CS_Ping{1:ctime}                       -> 101 SC_Ping{1:ctime echoed}
//   102 CS_Time_Req{1:ctime int64}             -> 103 SC_Time_Ack{1:ctime echoed, 2:stime int64 = Unix ms, UTC}
//   140 C2S_ImportantPacketReq  Important_Packet_Req{1:seq uint32, 2:data bytes = a whole inner frame, RC4'd alone}
//                                              -> 141 C2S_ImportantPacketResp Important_Packet_Resp{1:ack = seq},
//                                                 then the inner frame is handled like any other frame
//   143 S2C_ImportantPacketResp (the client's ack of a 142 S2C_ImportantPacketReq): logged, not echoed
//   any other id: sent back unchanged
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Kcp;

static class Program
{
    const ushort C2SImportantReq = 140, C2SImportantResp = 141, S2CImportantResp = 143;
    const int MaxFrame = 16 * 1024 * 1024;

    static byte[] s_ClientSendKey;
    static byte[] s_ClientRecvKey;
    static volatile bool s_Stopping;
    static readonly List<TcpClient> s_TcpClients = new List<TcpClient>();

    static int Main(string[] args)
    {
        int port = 0, httpPort = 0;
        string www = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--http": httpPort = int.Parse(args[i + 1]); break;
                case "--www": www = Path.GetFullPath(args[i + 1]); break;
                case "--rc4":
                    string[] ints = args[i + 1].Split(',');
                    int send = int.Parse(ints[0]);
                    int recv = int.Parse(ints[ints.Length - 1]);
                    s_ClientSendKey = Encoding.UTF8.GetBytes((send & 0x58DCAAEF).ToString());
                    s_ClientRecvKey = Encoding.UTF8.GetBytes((recv & 0x58DCAB4F).ToString());
                    break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        if (port == 0 || httpPort == 0 || www == null)
        {
            Console.Error.WriteLine("usage: GameServer --port <tcp+udp port> --http <port> --www <folder> [--rc4 <sendInt>,<recvInt>]");
            return 2;
        }

        var stop = new ManualResetEventSlim();
        Action<PosixSignalContext> onSignal = ctx => { ctx.Cancel = true; stop.Set(); };
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);
        Start(() => { while (Console.In.ReadLine() != null) { } stop.Set(); });

        var tcp = new TcpListener(IPAddress.Loopback, port);
        tcp.Start();
        var udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        udp.Bind(new IPEndPoint(IPAddress.Loopback, port));
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
        http.Start();
        Start(() => AcceptLoop(tcp));
        Start(() => KcpLoop(udp));
        Start(() => HttpLoop(http, www));
        Console.WriteLine("listening on 127.0.0.1: tcp+kcp {0}, http {1}, www {2}, rc4 {3}", port, httpPort, www, s_ClientSendKey != null ? "on" : "off");

        stop.Wait();
        s_Stopping = true;
        Console.WriteLine("stopping");
        tcp.Stop();
        udp.Close();
        http.Close();
        lock (s_TcpClients)
        {
            s_TcpClients.ForEach(c => c.Close());
        }
        return 0;
    }

    static void Start(ThreadStart work)
    {
        new Thread(work) { IsBackground = true }.Start();
    }

    // ---- TCP ----

    static void AcceptLoop(TcpListener listener)
    {
        while (!s_Stopping)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            lock (s_TcpClients)
            {
                s_TcpClients.Add(client);
            }
            Start(() => TcpSession(client));
        }
    }

    static void TcpSession(TcpClient client)
    {
        string who = "tcp " + client.Client.RemoteEndPoint;
        Console.WriteLine(who + " connected");
        NetworkStream stream = client.GetStream();
        Action<byte[]> send = frame => { lock (stream) { stream.Write(frame, 0, frame.Length); } };
        var reader = new FrameReader();
        byte[] buffer = new byte[65536];
        try
        {
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                reader.Add(buffer, n);
                byte[] frame;
                while ((frame = reader.Next()) != null)
                {
                    HandleFrame(frame, send, who, "");
                }
            }
        }
        catch (Exception e)
        {
            if (!s_Stopping)
            {
                Console.WriteLine(who + " error: " + e.Message);
            }
        }
        Console.WriteLine(who + " closed");
        lock (s_TcpClients)
        {
            s_TcpClients.Remove(client);
        }
        client.Close();
    }

    // ---- KCP over UDP ----

    class KcpPeer
    {
        public KcpConnection Kcp;
        public FrameReader Reader = new FrameReader();
        public string Who;
    }

    static void KcpLoop(Socket udp)
    {
        var peers = new Dictionary<EndPoint, KcpPeer>();
        byte[] buffer = new byte[65536];
        while (!s_Stopping)
        {
            try
            {
                if (udp.Poll(5000, SelectMode.SelectRead))
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int n = udp.ReceiveFrom(buffer, ref from);
                    uint conv;
                    KcpPeer peer;
                    if (!peers.TryGetValue(from, out peer) && KcpConnection.TryPeekConv(buffer, n, out conv))
                    {
                        EndPoint to = from;
                        peer = new KcpPeer { Who = "kcp " + from + " conv " + conv };
                        peer.Kcp = new KcpConnection(conv, (d, len) => udp.SendTo(d, 0, len, SocketFlags.None, to));
                        peers[from] = peer;
                        Console.WriteLine(peer.Who + " connected");
                    }
                    if (peer != null && !peer.Kcp.Input(buffer, n))
                    {
                        Console.WriteLine(peer.Who + ": ignored a datagram of " + n + " bytes");
                    }
                }
                long now = Environment.TickCount64;
                foreach (KeyValuePair<EndPoint, KcpPeer> pair in new List<KeyValuePair<EndPoint, KcpPeer>>(peers))
                {
                    KcpPeer peer = pair.Value;
                    byte[] message;
                    while ((message = peer.Kcp.Receive()) != null)
                    {
                        peer.Reader.Add(message, message.Length);
                        byte[] frame;
                        while ((frame = peer.Reader.Next()) != null)
                        {
                            HandleFrame(frame, peer.Kcp.Send, peer.Who, "");
                        }
                    }
                    peer.Kcp.Update(now);
                    if (peer.Kcp.IsDead)
                    {
                        Console.WriteLine(peer.Who + " closed (no acks)");
                        peers.Remove(pair.Key);
                    }
                }
            }
            catch (Exception e)
            {
                if (!s_Stopping)
                {
                    Console.WriteLine("kcp error: " + e.Message);
                }
            }
        }
    }

    // ---- frames ----

    // Cuts len:u32 | id:u16 | payload frames out of a byte stream.
    class FrameReader
    {
        byte[] m_Buffer = new byte[65536];
        int m_Count;

        public void Add(byte[] data, int count)
        {
            if (m_Count + count > m_Buffer.Length)
            {
                Array.Resize(ref m_Buffer, Math.Max(m_Buffer.Length * 2, m_Count + count));
            }
            Buffer.BlockCopy(data, 0, m_Buffer, m_Count, count);
            m_Count += count;
        }

        public byte[] Next()
        {
            if (m_Count < 4)
            {
                return null;
            }
            uint length = BinaryPrimitives.ReadUInt32LittleEndian(m_Buffer);
            if (length < 2 || length > MaxFrame)
            {
                m_Count = 0;
                throw new InvalidDataException("bad frame length " + length);
            }
            if (m_Count < 4 + length)
            {
                return null;
            }
            byte[] frame = new byte[4 + length];
            Buffer.BlockCopy(m_Buffer, 0, frame, 0, frame.Length);
            m_Count -= frame.Length;
            Buffer.BlockCopy(m_Buffer, frame.Length, m_Buffer, 0, m_Count);
            return frame;
        }
    }

    static void HandleFrame(byte[] frame, Action<byte[]> send, string who, string via)
    {
        string line = who + ": frame";
        try
        {
            Rc4(frame, s_ClientSendKey);
            ushort id = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(frame, 4, 2));
            byte[] payload = new byte[Math.Min(BinaryPrimitives.ReadUInt32LittleEndian(frame) - 2, frame.Length - 6)];
            Buffer.BlockCopy(frame, 6, payload, 0, payload.Length);
            line = string.Format("{0}: frame {1}{2}, {3} bytes", who, id, via, payload.Length);
            Dictionary<int, object> fields;
            switch (id)
            {
                case 100:
                    fields = ReadProto(payload);
                    send(Pack(101, Proto(1, Varint(fields, 1))));
                    Console.WriteLine(line + " -> 101");
                    break;
                case 102:
                    fields = ReadProto(payload);
                    send(Pack(103, Proto(1, Varint(fields, 1), 2, (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())));
                    Console.WriteLine(line + " -> 103");
                    break;
                case C2SImportantReq:
                    fields = ReadProto(payload);
                    ulong seq = Varint(fields, 1);
                    send(Pack(C2SImportantResp, Proto(1, seq)));
                    Console.WriteLine(line + " -> " + C2SImportantResp + " ack " + seq);
                    object inner;
                    if (fields.TryGetValue(2, out inner))
                    {
                        HandleFrame((byte[])inner, send, who, " (important seq " + seq + ")");
                    }
                    break;
                case S2CImportantResp:
                    Console.WriteLine(line + " (client ack " + Varint(ReadProto(payload), 1) + ")");
                    break;
                default:
                    send(Pack(id, payload));
                    Console.WriteLine(line + " -> echoed");
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(line + " -> failed: " + e.Message);
        }
    }

    static byte[] Pack(ushort id, byte[] payload)
    {
        byte[] frame = new byte[6 + payload.Length];
        BinaryPrimitives.WriteUInt32LittleEndian(frame, (uint)(2 + payload.Length));
        BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(frame, 4, 2), id);
        Buffer.BlockCopy(payload, 0, frame, 6, payload.Length);
        Rc4(frame, s_ClientRecvKey);
        return frame;
    }

    // RC4 over frame[4..], keystream restarted per frame (as src/RC4.cs and NetManager do it).
    static void Rc4(byte[] frame, byte[] key)
    {
        if (key == null)
        {
            return;
        }
        byte[] s = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            s[i] = (byte)i;
        }
        for (int i = 0, j = 0; i < 256; i++)
        {
            j = (j + s[i] + key[i % key.Length]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
        }
        for (int k = 4, i = 0, j = 0; k < frame.Length; k++)
        {
            i = (i + 1) & 255;
            j = (j + s[i]) & 255;
            (s[i], s[j]) = (s[j], s[i]);
            frame[k] ^= s[(s[i] + s[j]) & 255];
        }
    }

    // ---- protobuf by hand: varint (wire type 0) and length-delimited (2) fields ----

    static Dictionary<int, object> ReadProto(byte[] data)
    {
        var fields = new Dictionary<int, object>();
        int pos = 0;
        while (pos < data.Length)
        {
            ulong key = ReadVarint(data, ref pos);
            int field = (int)(key >> 3);
            // Fixed64 and fixed32 fields are skipped rather than kept, and group wire types 3 and
            // 4 throw, whereas a protobuf library decodes all of these; a field that repeats keeps
            // only its last value here instead of a list.
            switch (key & 7)
            {
                case 0: fields[field] = ReadVarint(data, ref pos); break;
                case 1: pos += 8; break;
                case 2:
                    int length = (int)ReadVarint(data, ref pos);
                    byte[] bytes = new byte[length];
                    Buffer.BlockCopy(data, pos, bytes, 0, length);
                    pos += length;
                    fields[field] = bytes;
                    break;
                case 5: pos += 4; break;
                default: throw new InvalidDataException("wire type " + (key & 7));
            }
        }
        return fields;
    }

    static ulong ReadVarint(byte[] data, ref int pos)
    {
        ulong value = 0;
        for (int shift = 0; ; shift += 7)
        {
            byte b = data[pos++];
            value |= (ulong)(b & 0x7F) << shift;
            if (b < 0x80)
            {
                return value;
            }
        }
    }

    static ulong Varint(Dictionary<int, object> fields, int field)
    {
        object value;
        return fields.TryGetValue(field, out value) && value is ulong ? (ulong)value : 0;
    }

    // Proto(field, value, field, value, ...) with ulong values, written as varints.
    static byte[] Proto(params object[] fieldValues)
    {
        var stream = new MemoryStream();
        for (int i = 0; i < fieldValues.Length; i += 2)
        {
            // Every pair is written, zero values included, whereas a proto3 serializer leaves out
            // plain scalar fields holding 0; a protobuf parser reads both forms as the same
            // message.
            WriteVarint(stream, (ulong)(int)fieldValues[i] << 3);
            WriteVarint(stream, (ulong)fieldValues[i + 1]);
        }
        return stream.ToArray();
    }

    static void WriteVarint(Stream stream, ulong value)
    {
        while (value >= 0x80)
        {
            stream.WriteByte((byte)(value | 0x80));
            value >>= 7;
        }
        stream.WriteByte((byte)value);
    }

    // ---- HTTP ----

    static void HttpLoop(HttpListener listener, string www)
    {
        while (!s_Stopping)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(_ => HandleHttp(ctx, www));
        }
    }

    static void HandleHttp(HttpListenerContext ctx, string www)
    {
        HttpListenerRequest request = ctx.Request;
        HttpListenerResponse response = ctx.Response;
        byte[] body = new byte[0];
        try
        {
            if (request.HttpMethod == "GET")
            {
                string path = Path.GetFullPath(Path.Combine(www, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
                if (path.StartsWith(www + Path.DirectorySeparatorChar) && File.Exists(path))
                {
                    body = File.ReadAllBytes(path);
                    response.ContentType = "application/octet-stream";
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
            else if (request.HttpMethod == "POST")
            {
                var copy = new MemoryStream();
                request.InputStream.CopyTo(copy);
                body = copy.ToArray();
                response.ContentType = request.ContentType ?? "application/octet-stream";
            }
            else
            {
                response.StatusCode = 405;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            Console.WriteLine("http {0} {1} -> {2}, {3} bytes", request.HttpMethod, request.Url.PathAndQuery, response.StatusCode, body.Length);
        }
        catch (Exception e)
        {
            Console.WriteLine("http {0} {1} error: {2}", request.HttpMethod, request.Url.PathAndQuery, e.Message);
        }
        finally
        {
            response.Close();
        }
    }
}
