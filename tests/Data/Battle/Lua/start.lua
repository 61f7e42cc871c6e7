-- 22: the room data, the seeded random, the map size, the battle type and the main player.
return function()
    StartBattle()
    StartGame(42, 1, 1234, 3)
    WaitFor(function() return Battle:GetRoomID() ~= 0 end)
    Results.room = Battle:GetRoomID()
    Results.main = Battle:GetMainPlayerEntityID()
    Results.team = Battle:IsTeamBattle()
    Results.miniMap = Battle:IsShowMiniMap()
end
