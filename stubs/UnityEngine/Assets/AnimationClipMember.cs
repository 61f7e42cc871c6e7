// Stand-in for Unity's Animation component: the clip it plays by default.
namespace UnityEngine
{
    public sealed partial class Animation
    {
        public AnimationClip clip { get; set; }
    }
}
