// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer and TrailRenderer (UnityEngine); plain C#,
// no engine. Nothing is drawn; what was set is kept.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material material { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        // The world box of what is drawn: blank placeholder art has no size, so a point at the position.
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }
}
