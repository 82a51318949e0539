// Stand-in for the Unity engine's UI Graphic: a coloured UI element.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
}
