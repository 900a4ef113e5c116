// Stand-in for Unity's Input and KeyCode (UnityEngine); plain C#, no engine. The host sets the state
// (SetKey, SetMouseButton, mousePosition); "Down" means pressed this frame and not the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Space, Return, Escape, LeftShift, Tab, KeypadPlus, KeypadMinus
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttons = new HashSet<int>();
        private static readonly HashSet<int> buttonsBefore = new HashSet<int>();

        // Screen pixels, (0, 0) at the bottom left.
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

        public static bool GetMouseButton(int button) { return buttons.Contains(button); }

        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }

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
