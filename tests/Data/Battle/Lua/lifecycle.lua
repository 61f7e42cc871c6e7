-- CreateBattle makes the current battle; Init registers its listeners and starts its loops;
-- DestroyBattle releases it. A second battle then registers the same listeners anew.
return function()
    StartBattle()
    Results.current = BattleManager.CurrentBattle == Battle
    StartGame(1)
    Send(62, F.entities({ Player(1, 10, 10, 6) }))
    WaitFor(function() return Battle:GetMainPlayerRank() == 1 end)
    Results.rank = Battle:GetMainPlayerRank()
    Battle:Clear()
    Results.cleared = not Battle:IsMainPlayerExist()
    BattleManager.DestroyBattle(Battle)
    Results.destroyed = BattleManager.CurrentBattle == nil
    -- Nobody listens now: a start game changes nothing.
    StartGame(5)
    coroutine.wait(0.3)
    Results.mainAfterRelease = Battle:GetMainPlayerEntityID()
    Battle = BattleManager.CreateBattle()
    Battle.m_NetManager = Net
    Battle:Init()
    Results.second = true
    BattleManager.DestroyBattle(Battle)
end
