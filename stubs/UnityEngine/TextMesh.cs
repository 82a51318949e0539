// Stand-in for the Unity engine's TextMesh: text shown in the world.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
