// Stand-in for the Unity engine's Behaviour: a component that can be switched on and off, with
// OnEnable and OnDisable sent as the engine sends them.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [System.NonSerialized]
        internal bool awoken;
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

    }
}
