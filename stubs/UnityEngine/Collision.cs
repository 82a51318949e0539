// Stand-in for the Unity engine's Collision: what a solid contact hit.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
