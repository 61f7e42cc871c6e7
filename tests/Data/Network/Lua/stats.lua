return function()
    local net = NetManager.Create()
    Connect(net, Server.port)
    Connect(net, Server.port) -- a reconnect is counted once
    net.m_TimeoutAction = function() Results.timeouts = (Results.timeouts or 0) + 1 end
    net:Timeout()
    Results.checkCode = net:GetCheckCode("\1\2\3\255")

    -- Not dispatched, the echoes wait in the receive queue.
    Paused = true
    Send(net, 330, string.rep("a", 10))
    Send(net, 331, string.rep("b", 20))
    WaitFor(function() return NetManager.GetTotalRecvQueueNum() == 2 end)
    Results.sent = NetManager.GetTotalSendByteNum()
    Results.received = NetManager.GetTotalReceiveByteNum()
    Results.sendQueue = NetManager.GetTotalSendQueueNum()
    Paused = false
    WaitFor(function() return NetManager.GetTotalRecvQueueNum() == 0 end)
end
