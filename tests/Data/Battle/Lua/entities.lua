-- Entity, food, gear, bullet, block and removal frames.
return function()
    StartBattle()
    StartGame(1)
    local square = { { 0, 0 }, { 1, 0 }, { 0, 1 }, { 1, 1 } }
    Send(62, F.entities({ Player(1, 10, 10, 4, { blocks = square }), Player(2, 30, 10, 2) }))
    Send(60, F.foods({ { 100, 500, 600, 0, 0, 0, 3, 0 }, { 101, 700, 600, 4500, 900, 900, 3, 1 } }))
    Send(61, F.gears({ { 200, 2000, 2000, 2, 2, 0, 3, 3 }, { 201, 4000, 4000, 1, 2, 0, 5, 4 } }))
    Send(80, F.bullets({ { 300, 500, 1000, 1000, 2000, 1000, 1, 2, 1 } }))
    WaitFor(function() return Battle:GetPlayerPosition(2).x > 0 end)
    Send(64, F.addBlocks({ { 2, { { 0, 1 }, { 1, 1 } } } }))
    Send(66, F.gearUpdates({ { 200, 1 } }))
    Send(79, F.steelGears({ { 201, 4500, 4600 } }))
    Send(77, F.layout16(1, { { 0, 0, 2 } }))
    Send(76, F.layout8(2, { { 0, 0, 2 } }))
    Send(63, F.ids({ 300, 100 }))
    coroutine.wait(1.5)
end
