-- The camera follows the main player and zooms with its size and the view-area attribute (69/3);
-- the test looks at each step before letting the next one run.
local function step(name)
    coroutine.wait(2)
    Results[name] = true
    WaitFor(function() return Results.go == name end)
end

return function()
    StartBattle()
    StartGame(1)
    Send(62, F.entities({ Player(1, 10, 10, 2) }))
    step("spawned")
    Send(64, F.addBlocks({ { 1, { { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 } } } }))
    step("grown")
    Send(69, F.pb(1, { F.pb(1, 3, 2, 150) }))
    step("expanded")
    Send(69, F.pb(1, { F.pb(1, 3, 2, 100) }))
    step("restored")
end
