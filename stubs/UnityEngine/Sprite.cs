// Stand-in for the Unity engine's Sprite: a named blank image (the art is not here).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
