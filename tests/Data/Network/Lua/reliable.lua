-- Sent where nobody answers (Server.silent accepts and never reads), an important message stays
-- in the cache; resent to the server, it is acked, so a second resend sends nothing.
return function()
    local net = NetManager.Create()
    Connect(net, Server.silent)
    Send(net, 320, "p", true)
    Connect(net, Server.port)
    net:SendAllCacheImportantData()
    WaitFor(function() return Results.got == "320:p:1 " end)
    net:SendAllCacheImportantData()
    Send(net, 321, "q")
    WaitFor(function() return Results.got == "320:p:1 321:q:1 " end)

    -- The server's important packets (sent to it to come back): Important_Packet_Req{1: seq, 2: a
    -- whole frame}. The one ahead of the next expected (2) is dropped unacked.
    Results.got = ""
    for _, seq in ipairs({ 0, 2, 1 }) do
        local inner = string.pack("<I4I2", 3, 322) .. seq
        local req = string.pack("BBBs1", 0x08, seq, 0x12, inner)
        Send(net, 142, req)
    end
    WaitFor(function() return Results.got == "322:0:1 322:1:1 " end)
end
