// Stand-in for the Unity engine's UI Selectable: whether the control takes input.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }
}
