/*
 * Runs each network job in a Lua main copied from the test data, with a server.lua naming the job
 * and ports. Jobs run against a game server started as a child dotnet process. GameServer gathers
 * the child's stdout lines so tests can wait on and count what it logged. RunJob builds the work
 * folder and starts the scene, and Done waits for the script to set Results.done. Dispose closes
 * every NetManager connection after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Framework;
using UnityEngine;
using Xunit;

/// <summary>
/// The network jobs, each run by the Lua main of tests/Data/Network/Lua (job and ports named in a
/// server.lua written here) against the game-server stand-in, a child process.
/// </summary>
public class NetworkTests : IDisposable
{
    public void Dispose()
    {
        NetManager.CloseAll();
    }

    /// <summary>The stand-in on free ports, serving tests/Data/Network/www; stopped by closing its stdin.</summary>
    internal sealed class GameServer : IDisposable
    {
        /// <summary>
        /// Picked by FreePort before each start; HttpPort serves the www folder.
        /// </summary>
        public int Port, HttpPort;
        private Process m_Process;
        /// <summary>
        /// Filled from the process's output thread and read from the test thread, so every access
        /// locks it.
        /// </summary>
        private readonly List<string> m_Lines = new List<string>();

        /// <summary>Starts again on other ports when a port was taken (the UDP one is not checked beforehand).</summary>
        public GameServer(string rc4 = null, string www = null)
        {
            // At most three attempts, stopping once a "listening" line has appeared; each attempt
            // waits until the child listens or exits.
            for (int attempt = 0; attempt < 3 && Count("listening") == 0; ++attempt)
            {
                Port = FreePort();
                HttpPort = FreePort();
                Start(rc4, www ?? Path.Combine(TestScene.DataDir, "Network", "www"));
                TestScene.RunUntil(() => Count("listening") == 1 || m_Process.HasExited);
            }
            Assert.True(Count("listening") == 1, "server did not start");
        }

        private void Start(string rc4, string www)
        {
            // The build configuration is taken from the test output folder's parent name, so the
            // server's matching build is launched.
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            // DOTNET_HOST_PATH is used when set, otherwise dotnet from the path.
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(Boot.RepoRoot, "stubs", "GameServer", "bin", config, "net10.0", "GameServer.dll"));
            foreach (var arg in new[] { "--port", Port.ToString(), "--http", HttpPort.ToString(), "--www", www })
            {
                info.ArgumentList.Add(arg);
            }
            if (rc4 != null)
            {
                info.ArgumentList.Add("--rc4");
                info.ArgumentList.Add(rc4);
            }
            m_Process = Process.Start(info);
            m_Process.OutputDataReceived += (s, e) =>
            {
                lock (m_Lines)
                {
                    // Null data comes at the end of the stream and is stored as an empty line.
                    m_Lines.Add(e.Data ?? "");
                }
            };
            m_Process.BeginOutputReadLine();
        }

        public int Count(string text)
        {
            lock (m_Lines)
            {
                return m_Lines.FindAll(l => l.Contains(text)).Count;
            }
        }

        public void Dispose()
        {
            m_Process.StandardInput.Close();
            // Waits up to 5000 ms for the child to exit after its input closes, then kills it.
            if (!m_Process.WaitForExit(5000))
            {
                m_Process.Kill();
            }
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port, which is released at once, so another process can
        // take it before use.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static int PortOf(Socket socket)
    {
        return ((IPEndPoint)socket.LocalEndPoint).Port;
    }

    private static ScriptModule RunJob(string job, string ports, Action beforeScene = null)
    {
        var dir = TestScene.NewWorkDir();
        foreach (var file in Directory.GetFiles(Path.Combine(TestScene.DataDir, "Network", "Lua")))
        {
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }
        // The ports text becomes Lua table fields, e.g. "port = 5000" gives return { job = 'rc4',
        // port = 5000 }.
        File.WriteAllText(Path.Combine(dir, "server.lua"), "return { job = '" + job + "', " + ports + " }");
        // beforeScene runs before the scene starts, so C# listeners are in place before Lua runs.
        TestScene.Start(dir, null, null, beforeScene);
        return Driver.Query<ScriptModule>();
    }

    private static bool Done(ScriptModule lua, Func<bool> also = null)
    {
        // Waits for the script to set Results.done and for the optional extra condition.
        return TestScene.RunUntil(() => lua.GetValue("Results.done") != null && (also == null || also()));
    }

    [Fact]
    public void ConnectsOverTcpAndKcpFailsOnAClosedPortOrATimeoutAndTellsOfAServerGoingAway()
    {
        // Not in a using block, because it is disposed partway through so the client can see the
        // server go away.
        var server = new GameServer();
        // A listener whose one-place backlog is taken never completes a TCP connect; a bound UDP
        // socket never answers KCP.
        using (var tcp = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        using (var filler = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        using (var udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
        {
            tcp.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            tcp.Listen(0);
            filler.Connect(tcp.LocalEndPoint);
            udp.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            // closed is a port just released by FreePort, so nothing listens there.
            var lua = RunJob("connect", string.Format("port = {0}, closed = {1}, silentTcp = {2}, silentUdp = {3}", server.Port, FreePort(), PortOf(tcp), PortOf(udp)));
            // Disconnect closed one connection and CloseAll two more, without telling Lua.
            Assert.True(TestScene.RunUntil(() => lua.GetValue("Results.ready") != null && server.Count(" closed") == 3));
            // lost is still 0 before the server stops.
            Assert.Equal(0.0, lua.GetValue("Results.lost"));
            server.Dispose();
            Assert.True(Done(lua));
            // Connections to the running server succeed over both transports; the closed port and
            // both silent endpoints fail.
            Assert.Equal(new object[] { true, true, false, false, false, false },
                new[] { "tcp", "kcp", "tcpClosed", "kcpClosed", "tcpTimeout", "kcpTimeout" }.Select(k => lua.GetValue("Results." + k)));
        }
    }

    [Fact]
    public void DispatchesToTheCSharpListenerThenLuaAndImmediateHandlersOnTheReceiveThread()
    {
        using (var server = new GameServer())
        {
            var heard = new List<string>();
            int immediateThread = 0, mainThread = Environment.CurrentManagedThreadId;
            // Listeners are registered before the scene; the third argument is true for 300 and
            // 302 and false for 301.
            var lua = RunJob("dispatch", "port = " + server.Port, () =>
            {
                NetManager.AddListener(300, d => heard.Add("300:" + Encoding.UTF8.GetString(d)), true);
                NetManager.AddListener(301, d => heard.Add("301:" + Encoding.UTF8.GetString(d)), false);
                NetManager.AddListener(302, d => heard.Add("302 queued"), true);
            });
            Assert.True(TestScene.RunUntil(() => lua.GetValue("Results.net") != null));
            ((NetManager)lua.GetValue("Results.net")).AddImmediatelyHandle(302, d => immediateThread = Environment.CurrentManagedThreadId, true);
            lua.DoString("Results.go = true");
            Assert.True(Done(lua));
            Assert.Equal("301:b:1 303:d:1 ", lua.GetValue("Results.first"));
            Assert.Equal("300:e:1 301:f:1 ", lua.GetValue("Results.second"));
            // The C# listeners heard a, b and e in that order, and no "302 queued" entry appears.
            Assert.Equal(new[] { "300:a", "301:b", "300:e" }, heard);
            Assert.NotEqual(0, immediateThread);
            Assert.NotEqual(mainThread, immediateThread);
            // These listeners are registered statically on NetManager, so they are removed to keep
            // later tests from hearing them.
            NetManager.RemoveListener(300, null);
            NetManager.RemoveListener(302, null);
        }
    }

    [Fact]
    public void Rc4FramesRoundTripThroughTheServer()
    {
        using (var server = new GameServer("1234567,7654321"))
        {
            var lua = RunJob("rc4", "port = " + server.Port);
            // Also waits for the server to log that it echoed the 5-byte frame 310.
            Assert.True(Done(lua, () => server.Count("frame 310, 5 bytes -> echoed") == 1));
            Assert.Equal("310:hello:5 ", lua.GetValue("Results.got"));
        }
    }

    [Fact]
    public void ImportantPacketsAreAckedResentAndTheServersAreTakenInOrder()
    {
        using (var server = new GameServer())
        {
            // A listener that accepts nothing and sends nothing, passed to the job as another
            // server to try.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            var lua = RunJob("reliable", string.Format("port = {0}, silent = {1}", server.Port, ((IPEndPoint)silent.LocalEndpoint).Port));
            Assert.True(Done(lua, () => server.Count("client ack 1") == 1));
            silent.Stop();
            // The server sent one ack for 141, and it logged client acks for 0 and 1 but none for
            // 2.
            Assert.Equal(1, server.Count("-> 141 ack"));
            Assert.Equal(1, server.Count("client ack 0"));
            Assert.Equal(0, server.Count("client ack 2"));
        }
    }

    [Fact]
    public void CountsTrafficAndQueuesSignalsTimeoutAndSumsCheckCodes()
    {
        using (var server = new GameServer())
        {
            var lua = RunJob("stats", "port = " + server.Port);
            Assert.True(Done(lua));
            Assert.Equal(1.0, lua.GetValue("Results.timeouts"));
            // The expected check-code sum, 261.
            Assert.Equal(6.0 + 255, lua.GetValue("Results.checkCode"));
            Assert.Equal(42.0, lua.GetValue("Results.sent"));
            Assert.Equal(42.0, lua.GetValue("Results.received"));
            Assert.Equal(0.0, lua.GetValue("Results.sendQueue"));
        }
    }

    [Fact]
    public void HttpToolGetsPostsAndTimesOutFromLua()
    {
        using (var server = new GameServer())
        using (var silent = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            silent.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            silent.Listen(8);
            // A socket that listens but never replies, for the timeout case.
            var lua = RunJob("http", string.Format("http = {0}, silent = {1}", server.HttpPort, PortOf(silent)));
            Assert.True(Done(lua));
            Func<string, object> get = name => lua.GetValue("Results." + name);
            Assert.Equal("hello from the stand-in\n", get("text"));
            Assert.Null(get("missing"));
            // The served files yield a texture 4 pixels wide and a sprite whose texture is 2 high.
            Assert.Equal(4, ((Texture)get("texture")).width);
            Assert.Equal(2, ((Sprite)get("sprite")).texture.height);
            Assert.Equal("hello from the stand-in\n", get("webText"));
            Assert.Equal(24, ((byte[])get("webBytes")).Length);
            Assert.Equal(true, get("post"));
            Assert.Equal("name=cell", get("postText"));
            Assert.Contains("BC", Encoding.ASCII.GetString((byte[])get("postBytes")));
            Assert.Equal(true, get("postBinary"));
            Assert.Equal(true, get("proto"));
            Assert.Equal(true, get("countDown"));
            Assert.Equal(true, get("getOk"));
            Assert.Equal("hello from the stand-in\n", get("get"));
            Assert.Equal(true, get("postOk"));
            Assert.Equal("a=1", get("post2"));
        }
    }
}
