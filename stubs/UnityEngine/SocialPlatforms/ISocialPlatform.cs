// Stand-in for the UnityEngine.SocialPlatforms namespace (src only names it in a using directive).
namespace UnityEngine.SocialPlatforms
{
    public partial interface ISocialPlatform
    {
    }
}
