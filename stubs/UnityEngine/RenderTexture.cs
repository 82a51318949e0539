// Stand-in for the Unity engine's RenderTexture: a named image with no pixels.
namespace UnityEngine
{
    public class RenderTexture : Object
    {
    }
}
