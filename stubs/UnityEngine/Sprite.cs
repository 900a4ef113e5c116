// Stand-in for Unity's Sprite and AudioClip (UnityEngine): blank placeholder assets with a name (no
// pixels, no samples); plain C#, no engine. Resources.Load makes them from the names in the data files.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
