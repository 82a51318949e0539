// Stand-in for the Unity engine's Graphics: there is no renderer, so Blit does nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }
}
