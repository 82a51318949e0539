// Stand-in for the Unity engine's Touch: one finger's position and phase in a frame.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }
}
