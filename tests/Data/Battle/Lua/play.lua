-- A short battle: the start, three players and some foods, moves, a merge, ranks, pings, the end.
return function()
    StartBattle()
    Battle.m_PingInterval = 0.5
    StartGame(1)
    Send(62, F.entities({ Player(1, 20, 20, 2, { god = 1 }), Player(2, 40, 30, 3), Player(3, 60, 50, 5) }))
    Send(60, F.foods({ { 100, 2200, 2000, 0, 0, 0, 3, 0 }, { 101, 2400, 2000, 0, 0, 0, 3, 0 } }))
    Send(53, F.pb(1, 200, 2, 10, 3, 5))
    WaitFor(function() return Battle:IsMainPlayerExist() and Battle:GetPlayerPosition(1).x > 0 end)
    local now = math.floor(Battle:GetPassMilliSecondFromBatteStart())
    Battle:MainPlayerLocalMoveReq(1, 0)
    Send(67, F.moves({ { 1, 2000, 2000, 500, 0, now }, { 2, 4000, 3000, 0, -300, now } }))
    coroutine.wait(0.5)
    -- The main player eats both foods and merges its four cells into one.
    Send(63, F.ids({ 100, 101 }))
    Send(64, F.addBlocks({ { 1, { { 0, 1 }, { 1, 1 } } } }))
    Send(77, F.layout16(1, { { 0, 0, 2 } }))
    coroutine.wait(1.5)
    Results.rank = Battle:GetMainPlayerRank()
    Send(41, "")
    coroutine.wait(0.5)
    Results.gameOver = Battle.m_IsGameOver
    BattleManager.DestroyBattle(Battle)
end
