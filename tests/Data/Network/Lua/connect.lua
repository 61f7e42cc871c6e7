return function()
    Results.tcp = Connect(NetManager.Create(), Server.port)
    Results.kcp = Connect(NetManager.CreateKCP(7), Server.port)
    Results.tcpClosed = Connect(NetManager.Create(), Server.closed)
    Results.kcpClosed = Connect(NetManager.CreateKCP(7), Server.closed)
    Results.tcpTimeout = Connect(NetManager.Create(), Server.silentTcp, 300)
    Results.kcpTimeout = Connect(NetManager.CreateKCP(7), Server.silentUdp, 300)

    -- Closed on request: no onDisconnect.
    local dropped = NetManager.Create()
    Connect(dropped, Server.port, 2000, Lost)
    dropped:Disconnect()
    Connect(NetManager.Create(), Server.port, 2000, Lost)
    NetManager.CloseAll()

    -- The server goes away (the test stops it): onDisconnect; UDP learns it on its next send.
    local kcp = NetManager.CreateKCP(9)
    Connect(NetManager.Create(), Server.port, 2000, Lost)
    Connect(kcp, Server.port, 2000, Lost)
    Results.ready = true
    while Results.lost < 2 do
        Send(kcp, 200, "x")
        coroutine.wait(0.1)
    end
end
