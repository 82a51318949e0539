// Stand-in for the Unity engine's Camera: its field of view, and Camera.main, the enabled camera
// tagged MainCamera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera cached;

        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                if (cached && cached.enabled && cached.CompareTag("MainCamera") && cached.gameObject.activeInHierarchy)
                {
                    return cached;
                }
                cached = null;
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled)
                    {
                        return cached = c;
                    }
                }
                return null;
            }
        }
    }
}
