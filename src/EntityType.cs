/// <summary>
/// What a model is. The server sends its own codes (player, gear, iron gear, moving food) in a
/// byte; MainPlayer and Food are the client's own.
/// </summary>
public enum EntityType
{
    Player = 0,
    MainPlayer = 1,
    Food = 2,
    Gear = 3,
    IronGear = 4,
    MoveFood = 5,
}
