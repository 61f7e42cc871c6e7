/// <summary>
/// The battle's tuning values, in one place. Battle overwrites the steel gear times and the
/// largest block size from the server at match start.
/// </summary>
public static class SystemConfig
{
    // Server integers times this give world units, degrees and seconds.
    public static float FloatIntRate = 0.01f;

    // Network: seconds per frame spent dispatching received messages.
    public static float MaxTimeForNetPerFrame = 0.01f;

    // Scene and depth.
    public static float BattleSceneBaseSize = 100f;
    public static float PositionZMainPlayer = -2f;
    public static float PositionZPlayer = -1f;
    public static float PositionZGear = 0f;
    public static float PositionZFood = 1f;
    public static float SceneCameraOrthographicTweenDuration = 0.5f;
    public static bool IsRenameGameObject = true;

    // Cells and their merging.
    public static bool IsCombineBlockCalculatorUseNewestData = true;
    public static bool IsCoreBlockFirst = true;
    public static bool IsOldBlockFirst = true;
    public static bool IsBatchCombineBlock = true;
    public static float BatchCombineBlockInterval = 0.1f;
    public static int MaxSingleBlockSize = 0;
    public static bool IsUseServerCoreBlockInfo = true;
    public static float MyMeshRenderMeshGrowthRate = 1.5f;

    // Motion smoothing.
    public static bool IsOpenSyncSmoothness = true;
    public static float SmoothnessTime = 0.1f;
    public static float RotationSmoothnessTime = 0.1f;
    public static bool IsPrintMoveRotatePreprocessingLog = false;

    // Foods.
    public static int FoodCacheDefaultSize = 50;
    public static int FoodCacheGrowthRate = 10;
    public static float FoodCacheThresholdForFrameTime = 0.05f;
    public static int FoodsBatchMaxNum = 500;
    public static int FoodsThresholdForTween = 20;
    public static float FoodsTweenTime = 0.3f;
    public static int MultiSpriteFoodBatchUpdateFrameCount = 3;
    public static float MultiSpriteFoodBatchMeshGrowthRate = 1.5f;

    // Gears.
    public static float SteelGearDisappearTime = 1f;
    public static float SteelGearAppearTime = 1f;

    // Satellites: seconds a satellite that drifts away takes to fade out.
    public static float SatelliteFadeOutTime = 0.5f;

    // Thresholds in blocks.
    public static int AccelerateBlockNumThreshold = 30;
    public static int MoveEffectBlockNumThreshold = 10;
    public static float DecorateEffectBlockNumThreshold = 4f;
    public static int ShowNameBlockNumThreshold = 5;
    public static int Top1Top2PositionGuideThreshold = 50;
    public static int MaxBattleRankListItemNum = 10;

    // Effect config ids.
    public static int BornEffectID = 1;
    public static int BornEffectID2 = 2;
    public static int DeathEffectID = 3;
    public static float DeathEffectScaleCoefficient = 1.5f;
    public static int GearBrokenEffectID = 4;
    public static int SkillAccelerateKillEffectID = 5;
    public static int SkillReadyEffectID = 6;
    public static int MiniMapNotifyEffectID = 7;

    // Team battle texts and sounds.
    public static string TeamBattlePlayerNameFormat = "[{0}]{1}";
    public static string TeamBattleEnemyNameFormat = "[{0}]{1}";
    public static string TeamBattleRankListItemNameFormat = "{0}({1})";
    public static string TeamNotifyTextFormat = "[{0}]{1}:{2}";
    public static int TeamNotifySoundGather = 1;
    public static int TeamNotifySoundRetreat = 2;
    public static int TeamNotifySoundAttack = 3;
    public static int TextIDTeamNotifyGather = 1;
    public static int TextIDTeamNotifyDanger = 2;
    public static int TextIDTeamNotifyAttack = 3;
}
