-- Food made here from the server's seed: refreshes (53), cells dropped by a body (65) and a
-- skill's spray (131), each twice with the same seed and other ids; then all are removed by id.
return function()
    StartBattle()
    StartGame(1)
    Send(62, F.entities({ Player(2, 30, 10, 4), Player(3, 50, 10, 4) }))
    WaitFor(function() return Battle:GetPlayerPosition(3).x > 0 end)
    for i, start in ipairs({ 1000, 2000 }) do
        Send(53, F.pb(1, start, 2, 3, 3, 99))
        Send(65, F.delBlocks({ { id = i + 1, cells = { { 0, 0, 1 }, { 1, 0, 1 } }, start = start + 10, angle = 9000,
            cx = 50, cy = 50, rcx = 3000, rcy = 2000, seed = 77, rate = 100 } }))
        Send(131, F.pb(1, i + 1, 2, 1008, 3, 3000, 4, 2000, 5, F.pb(1, 55, 2, 2, 3, 3000, 4, 2000, 5, 0, 6, 9000,
            7, 100, 8, 500, 9, start + 20, 10, 3)))
    end
    coroutine.wait(1)
    Results.generated = true
    WaitFor(function() return Results.remove end)
    local ids = {}
    for _, start in ipairs({ 1000, 2000 }) do
        for _, id in ipairs({ start, start + 1, start + 2, start + 10, start + 11, start + 20, start + 21 }) do
            ids[#ids + 1] = id
        end
    end
    Send(63, F.ids(ids))
    coroutine.wait(0.5)
end
