-- The battle config tables the Lua side hands to ConfigManager, as the game's config scripts do.
local V = UnityEngine.Vector3
ConfigManager.SetResPathConfig({
    {key = 'ModelPath', value = 'prefab/model'},
    {key = 'UIPlayerName', value = 'prefab/playername'},
    {key = 'UITeammateGuide', value = 'prefab/teammateguide'},
})
ConfigManager.SetSkinConfig({
    [1] = {atlasName = 'atlas/skin', coreSpriteName = 'atlas/heart:heart1', animationID = 1, animationBgSpriteName = 'animbg',
           spriteName1 = 'block1', blockSize1 = 1, spriteName2 = 'block2', blockSize2 = 2,
           spriteName3 = 'block3', blockSize3 = 3, spriteName4 = 'block4', blockSize4 = 4},
    [2] = {atlasName = 'atlas/skin', coreSpriteName = 'atlas/heart:heart2', animationID = 0,
           spriteName1 = 'gear0', blockSize1 = 1, spriteName2 = 'gear1', blockSize2 = 2, spriteName3 = 'gear2', blockSize3 = 3},
    [3] = {atlasName = 'atlas/food', coreSpriteName = 'atlas/heart:heart1', animationID = 0,
           spriteName1 = 'food1', blockSize1 = 1},
})
local function effect(file, delay, duration, loopMode, loopTime)
    return {filePath = file, parentPath = '', delayTime = delay, duration = duration, loopMode = loopMode, loopTime = loopTime,
            localPosition = V(0, 0, -0.5), localRotation = V(0, 0, 0), localScale = V(1, 1, 1)}
end
ConfigManager.SetEffectConfig({
    [1] = effect('effect/born', 0, 0, 1, 0),
    [2] = effect('effect/protect', 0, 0, 1, 0),
    [3] = effect('effect/death', 0, 1, 0, 0),
    [4] = effect('effect/gearbroken', 0, 1, 0, 0),
    [5] = effect('effect/kill', 0.5, 0, 2, 2),
    [6] = effect('effect/ident', 0, 0, 1, 0),
    [7] = effect('effect/halo', 0, 0, 1, 0),
    [8] = effect('effect/move', 0, 0, 1, 0),
})
ConfigManager.SetAnimationConfig({
    [1] = {animationThreshold = 3, animationResPath = 'effect/halo', isFollowRotation = true},
})
ConfigManager.SetBuffConfig({
    [1] = {duration_ms = 5000, effectID = 7, show_buff_icon = 'buff1'},
})
ConfigManager.SetSkillConfig({
    [1008] = {description = 11, clip_recover_time_ms = 3000, skillIconName = 'skill1008', attackEffectID = 5, hitEffectID = 4,
              isPassiveSkill = false, block_paras = '[1,2,3]'},
})
ConfigManager.SetSkillParamConfig({
    [1] = {id = 1008, cd_ms = 2000},
})
ConfigManager.SetHeroConfig({
    [1] = {ActiveskillsId = 1008, soundId = 2, battle_ident_effect = 6},
})
