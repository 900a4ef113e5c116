// Stand-in for Unity's Input and KeyCode (UnityEngine); plain C#, no engine. The host sets the state
// (SetKey, SetMouseButton, mousePosition); "Down" means pressed this frame and not the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, Q, R, S, W,
        Alpha1, Alpha4,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Space, Escape, KeypadPlus, KeypadMinus
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttons = new HashSet<int>();
        private static readonly HashSet<int> buttonsBefore = new HashSet<int>();

        // Screen pixels, (0, 0) at the bottom left.
        public static Vector3 mousePosition { get; set; }

        internal static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

        internal static bool GetMouseButton(int button) { return buttons.Contains(button); }

        internal static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }

        // Host side (Unity reads the devices instead).
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key);
            else keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down) buttons.Add(button);
            else buttons.Remove(button);
        }

        internal static void EndFrame()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttons);
        }

        internal static void Reset()
        {
            keys.Clear();
            keysBefore.Clear();
            buttons.Clear();
            buttonsBefore.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
