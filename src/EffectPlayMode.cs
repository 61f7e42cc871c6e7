/// <summary>
/// Where an effect plays: in the battle scene, or on the UI layer.
/// </summary>
public enum EffectPlayMode
{
    Scene,
    UI,
}
