-- A team battle: teammates and a steel gear on the minimap, the main player moving (the
-- background scrolls); the HUD's rotation joystick joined to Lua, then the test drags it.
return function()
    StartBattle()
    StartGame(1, 1)
    local team = { team = 5, teamName = "blue" }
    Send(62, F.entities({ Player(1, 10, 10, 2, team), Player(2, 50, 40, 2, team), Player(3, 90, 70, 2, team) }))
    Send(61, F.gears({ { 201, 4000, 4000, 1, 2, 0, 5, 4 } }))
    WaitFor(function() return Battle:IsMainPlayerExist() and Battle:GetPlayerPosition(1).x > 0 end)
    local now = math.floor(Battle:GetPassMilliSecondFromBatteStart())
    Send(67, F.moves({ { 1, 1000, 1000, 300, 0, now } }))
    coroutine.wait(1.5)
    local joystick = UIBattleManager.Instance.transform:Find("RotationJoystick"):GetComponent("RotationJoystick")
    joystick.m_RotationAction = function(turn) Results.turns = (Results.turns and Results.turns .. " " or "") .. turn end
end
