-- In a team battle: a skill cast (131) and the accelerate (39) with their cool-downs, buffs that
-- forbid skill and move (132/133), kills (112/71), a team notice (135), satellites (82/83) and
-- the ice-bullet charge (81).
return function()
    StartBattle()
    StartGame(1, 1)
    Send(62, F.entities({ Player(1, 10, 10, 4, { team = 5, teamName = "blue" }), Player(2, 12, 10, 2, { team = 5, teamName = "blue" }) }))
    WaitFor(function() return Battle:IsMainPlayerExist() and Battle:GetPlayerPosition(1).x > 0 end)
    coroutine.wait(0.3)
    Send(131, F.pb(1, 1, 2, 1009, 3, 1200, 4, 1000))
    Send(39, F.pb(1, false, 2, 2000))
    Send(132, F.pb(1, 5, 2, { 1 }, 3, 0))
    Send(132, F.pb(1, 16, 2, { 1 }, 3, 0))
    Send(133, F.pb(1, 16, 2, { 1 }))
    Send(112, F.pb(1, 1, 2, 2))
    Send(71, F.pb(1, 3, 2, 1))
    Send(135, F.pb(1, F.pb(1, 1, 2, 5000, 3, 4000, 4, 2)))
    Send(82, F.pb(1, { F.pb(1, 500, 2, 1, 3, 0, 4, 9000, 5, 3000, 6, 7), F.pb(1, 501, 2, 1, 3, 0, 4, 0, 5, 3000, 6, 7) }))
    Send(83, F.pb(1, { 501 }, 2, 1, 3, false))
    Send(81, F.pb(1, 0, 2, 4500, 3, 3))
    coroutine.wait(0.5)
    Results.kills = Battle:GetMainPlayerKillCount()
    Results.sounds = table.concat(Calls.sounds, " ")
end
