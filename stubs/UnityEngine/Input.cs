// Stand-in for the Unity engine's Input: keys, mouse and touches set by the host; a key's down and
// up hold for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A key pressed or released by the host reads as down or up until EndFrame clears it, and at
    /// most one touch exists per frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Touch[] frameTouches = new Touch[0];

        /// <summary>
        /// This is always zero and the mouse buttons below always read false, unlike Unity, which
        /// reports the real mouse.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Touch[] touches
        {
            get { return frameTouches; }
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        internal static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                up.Add(key);
            }
        }

        internal static void SetTouch(Vector2 position, TouchPhase phase)
        {
            frameTouches = new[] { new Touch { position = position, phase = phase } };
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            frameTouches = new Touch[0];
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }
    }
}
