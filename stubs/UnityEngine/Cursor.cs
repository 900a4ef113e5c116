// Stand-in for Unity's Cursor and CursorLockMode (UnityEngine); plain C#, no engine. Keeps what was set.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }
}
