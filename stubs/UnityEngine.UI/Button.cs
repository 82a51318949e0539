// Stand-in for the Unity engine's UI Button: its onClick runs when the host clicks it while it is
// interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
