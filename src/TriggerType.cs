/// <summary>
/// When a layout helper re-applies its size.
/// </summary>
public enum TriggerType
{
    OnEnable,
    Start,
    Update,
}
