-- Pings answered by the server, server time asked for (and again on 104), the time left; then
-- pings to a server that never answers until the time-out; then game over (41). The HUD's ping
-- text as Lua reads it.
local function hudText(name)
    return UIBattleManager.Instance.transform:Find(name):GetComponent("Text").text
end

return function()
    StartBattle()
    Battle.m_PingInterval = 0.2
    Battle.m_LeftTimeCountAction = function(left) Results.left = left end
    StartGame(1)
    Battle:ServerTimeReq()
    Send(104, "")
    coroutine.wait(1.5)
    Results.ping = hudText("TextPing")
    Results.answered = true
    WaitFor(function() return Results.go == "answered" end)
    local silent, connected = NetManager.Create()
    silent:AsyncConnect("127.0.0.1", Server.silent, function(ok) connected = ok end, nil, nil, 2000)
    WaitFor(function() return connected ~= nil end)
    silent.m_TimeoutAction = function() Results.timeout = true end
    Battle.m_NetManager = silent
    WaitFor(function() return Results.timeout end)
    Results.netException = Battle.m_IsNetException
    coroutine.wait(1)
    Results.slowPing = hudText("TextPing")
    Results.timedOut = true
    WaitFor(function() return Results.go == "timedOut" end)
    Battle.m_NetManager = Net
    silent:Disconnect()
    Send(41, "")
    coroutine.wait(0.5)
    Results.gameOver = Battle.m_IsGameOver
end
