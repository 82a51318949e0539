// Stand-in for the Unity engine's KeyCode: the keys the game and the host use.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        RightShift,
        Keypad0
    }
}
