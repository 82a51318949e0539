// Stand-in for the Unity engine's Renderer: switched on or off, with a material of its own made on
// first use, as the engine makes one for each renderer.
namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        [System.NonSerialized]
        Material instance;

        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = new Material("Default");
                }
                return instance;
            }
        }
    }
}
