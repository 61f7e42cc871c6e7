/// <summary>
/// How a UI graphic is tinted; the name is the suffix of the tinting shader's name.
/// </summary>
public enum ColorMaterialModifierType
{
    None,
    BlendColor,
    SetColor,
}
