// Stand-in for Unity's Mesh and MeshFilter (UnityEngine); plain C#, no engine. Keeps the arrays it is given.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }

        public Vector2[] uv { get; set; }

        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
