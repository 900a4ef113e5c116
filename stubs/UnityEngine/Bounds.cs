// Stand-in for Unity's Bounds (UnityEngine); plain C#, no engine. An axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 center;
        private Vector3 extents;

        internal Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get { return extents * 2f; } }
        public Vector3 min { get { return center - extents; } }
    }
}
