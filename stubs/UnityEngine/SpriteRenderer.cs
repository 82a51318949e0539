// Stand-in for the Unity engine's SpriteRenderer: the drawn size of a tiled sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Vector2 size = new Vector2(1f, 1f);
    }
}
