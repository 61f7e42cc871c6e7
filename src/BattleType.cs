/// <summary>
/// The kind of match, as the start-game message's roomType gives it.
/// </summary>
public enum BattleType
{
    SingleBattle = 0,
    TeamBattle = 1,
    Practice_TeamBattle = 2,
}
