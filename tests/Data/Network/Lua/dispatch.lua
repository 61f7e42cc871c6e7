-- The test adds C# listeners for 300 (blocking), 301 (not blocking) and 302 (blocking), and an
-- immediate handler for 302 on Results.net, then sets Results.go.
return function()
    local net = NetManager.Create()
    Results.net = net
    Connect(net, Server.port)
    WaitFor(function() return Results.go end)
    Send(net, 300, "a")
    Send(net, 301, "b")
    Send(net, 302, "c")
    Send(net, 303, "d")
    WaitFor(function() return Results.got == "301:b:1 303:d:1 " end)
    Results.first = Results.got

    -- Unblocked, 300 reaches Lua too; its listener removed, 301 goes to Lua only.
    NetManager.SetMsgHandlerCSBlockState(300, false)
    NetManager.RemoveListener(301, nil)
    Results.got = ""
    Send(net, 300, "e")
    Send(net, 301, "f")
    WaitFor(function() return Results.got == "300:e:1 301:f:1 " end)
    Results.second = Results.got
end
