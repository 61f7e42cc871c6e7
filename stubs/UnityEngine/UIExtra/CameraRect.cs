// Stand-in for UnityEngine.Camera.rect: the viewport, normalized to the screen.
namespace UnityEngine
{
    public sealed partial class Camera
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }
}
