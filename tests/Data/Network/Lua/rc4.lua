-- The server was started with --rc4 1234567,7654321.
return function()
    local net = NetManager.Create()
    net:SetRC4Key(1234567, 7654321)
    net.m_IsUseEncryption = true
    Connect(net, Server.port)
    Send(net, 310, "hello")
    WaitFor(function() return Results.got ~= "" end)
end
