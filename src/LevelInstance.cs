/// <summary>
/// The namespace of the level scripts; BattleManager names it, no type of it is used yet.
/// </summary>
namespace LevelInstance
{
}
