namespace Framework.Extend
{
    /// <summary>
    /// Home of the framework's extensions; ResourceMapping and SceneModule import it.
    /// </summary>
    public static class Extend
    {
    }
}
