// Stand-in for the Unity engine's UnityEngine.SocialPlatforms namespace: nothing in it is used; a
// namespace exists for a using directive only when it holds a type, so it holds this marker.
namespace UnityEngine.SocialPlatforms
{
    internal static class SocialPlatforms
    {
    }
}
