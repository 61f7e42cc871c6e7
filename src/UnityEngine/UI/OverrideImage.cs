namespace UnityEngine.UI
{
    /// <summary>
    /// The project's Image: the handles and tabs look it up by this type.
    /// </summary>
    public class OverrideImage : Image
    {
    }
}
