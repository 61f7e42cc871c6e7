/// <summary>
/// How the server sends the bodies' cells, as its start-game message says; with AOIClient the
/// client merges only the bodies in its view.
/// </summary>
public enum BlockGenerateType
{
    AOIClient = 1,
}
