// Stand-in for the Unity engine's UnityAction, a listener of a UnityEvent.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
