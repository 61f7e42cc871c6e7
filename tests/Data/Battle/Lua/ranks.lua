-- Three players ranked every second into the HUD, an MVP, and the top two far from the main
-- player (Server.main, 1 unless the test names another).
return function()
    StartBattle()
    Results.notified = 0
    Battle.m_ActionRankListUpdateNotify = function() Results.notified = Results.notified + 1 end
    Battle.UpdateAccelerateState = function(can) Results.canAccelerate = can end
    StartGame(Server.main or 1)
    Send(62, F.entities({ Player(1, 10, 10, 40), Player(2, 80, 60, 60), Player(3, 20, 70, 55) }))
    Send(75, F.pb(1, 3))
    WaitFor(function() return Results.notified > 0 end)
    -- 70 ends the main player's birth protection: it may accelerate from the next refresh.
    Results.protected = Results.canAccelerate or false
    Send(70, F.pb(1, 1, 2, 1))
    coroutine.wait(2.5)
end
