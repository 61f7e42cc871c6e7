/// <summary>
/// What a team notice (message 135) asks the teammates to do.
/// </summary>
public enum BattleInfoNotifyType
{
    Gather = 1,
    Danger = 2,
    Attack = 3,
}
