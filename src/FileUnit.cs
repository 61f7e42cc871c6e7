/// <summary>
/// Holds a file's name, full path and relative path as plain public fields.
/// </summary>
public class FileUnit
{
    public string name;
    public string fullPath;
    public string relativePath;
}
