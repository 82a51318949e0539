// Stand-in for the Unity engine's UI Slider.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float value;
    }
}
