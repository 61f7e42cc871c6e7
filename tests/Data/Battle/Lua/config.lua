-- The config tables the game's scripts hand to ConfigManager, and LuaBridge, the functions the
-- battle calls in Lua.
local V = UnityEngine.Vector3
ConfigManager.SetResPathConfig({
    {key = 'ModelPath', value = 'prefab/model'},
    {key = 'UIPlayerName', value = 'prefab/playername'},
    {key = 'UITeammateGuide', value = 'prefab/teammateguide'},
    {key = 'BattleRankListItem', value = 'ui/battleranklistitem'},
})
ConfigManager.SetSkinConfig({
    [1] = {atlasName = 'atlas/skin', coreSpriteName = 'atlas/heart:heart1', animationID = 0,
           spriteName1 = 'block1', blockSize1 = 1, spriteName2 = 'block2', blockSize2 = 2,
           spriteName3 = 'block3', blockSize3 = 3, spriteName4 = 'block4', blockSize4 = 4},
    [2] = {atlasName = 'atlas/skin', coreSpriteName = 'atlas/heart:heart2', animationID = 0,
           spriteName1 = 'gear0', blockSize1 = 1, spriteName2 = 'gear1', blockSize2 = 2, spriteName3 = 'gear2', blockSize3 = 3},
    [3] = {atlasName = 'atlas/food', coreSpriteName = 'atlas/heart:heart1', animationID = 0, spriteName1 = 'food1', blockSize1 = 1},
})
local function effect(file, duration, loopMode)
    return {filePath = file, parentPath = '', delayTime = 0, duration = duration, loopMode = loopMode, loopTime = 0,
            localPosition = V(0, 0, -0.5), localRotation = V(0, 0, 0), localScale = V(1, 1, 1)}
end
ConfigManager.SetEffectConfig({
    [1] = effect('effect/born', 0, 1),
    [2] = effect('effect/protect', 0, 1),
    [3] = effect('effect/death', 1, 0),
    [4] = effect('effect/gearbroken', 1, 0),
    [5] = effect('effect/kill', 1, 0),
    [6] = effect('effect/ident', 0, 1),
    [7] = effect('effect/halo', 0, 1),
    [8] = effect('effect/move', 0, 1),
    [78] = effect('effect/halo', 0, 1),
})
ConfigManager.SetBuffConfig({
    [5] = {duration_ms = 5000, effectID = 7, show_buff_icon = 'buff1'},
    [16] = {duration_ms = 5000, effectID = 7, show_buff_icon = 'buff1'},
})
ConfigManager.SetSkillConfig({
    [1008] = {description = 11, clip_recover_time_ms = 2000, skillIconName = 'skill1008', attackEffectID = 5, hitEffectID = 4,
              isPassiveSkill = false, block_paras = '[1,2]'},
    [1009] = {description = 12, clip_recover_time_ms = 0, skillIconName = 'skill1009', attackEffectID = 5, hitEffectID = 4,
              isPassiveSkill = false, block_paras = '[1,2]'},
})
ConfigManager.SetSkillParamConfig({
    [1] = {id = 1009, cd_ms = 3000},
    [2] = {id = 1009, cd_ms = 4000},
})
ConfigManager.SetHeroConfig({
    [1] = {ActiveskillsId = 1009, soundId = 2, battle_ident_effect = 6},
    [2] = {ActiveskillsId = 1008, soundId = 2, battle_ident_effect = 6},
})

Calls = { sounds = {}, texts = {} }
LuaBridge = {
    GetSceneCameraOrthographicStartSize = function() return 5 end,
    GetSceneCameraOrthographicSizeByRadius = function(radius) return 5 + radius end,
    PlaySceneSound = function(id) table.insert(Calls.sounds, id) end,
    PlayUISound = function(id) end,
    GetLanguageText = function(id) table.insert(Calls.texts, id) return 'text' .. id end,
}
