// Stand-in for the Unity engine's Renderer: switched on or off, with its own copy of its material
// made on first use, as the engine does.
namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        [System.NonSerialized]
        Material instance;

        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = sharedMaterial == null ? new Material("Default") : new Material(sharedMaterial);
                }
                return instance;
            }
            set { instance = value; }
        }
    }
}
