/// <summary>
/// How long an effect lives: Once for its config's duration, Loop until it is destroyed,
/// LoopTime for its config's loop time.
/// </summary>
public enum EffectLoopMode
{
    Once,
    Loop,
    LoopTime,
}
