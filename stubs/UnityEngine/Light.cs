// Stand-in for Unity's Light (UnityEngine); plain C#, no engine. Keeps what was set.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float intensity { get; set; } = 1f;

        // Bit n set: the light shines on layer n.
        public int cullingMask { get; set; } = -1;
    }
}
