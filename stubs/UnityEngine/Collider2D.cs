// Stand-in for Unity's Collider2D, BoxCollider2D and CircleCollider2D (UnityEngine); plain C#, no engine.
// The shape (isTrigger, size, radius) is set by the data files or the host; Physics2D tests the overlaps.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // World centre: the object's position.
        internal Vector2 Center { get { return transform.position; } }

        // The rigidbody the collider moves with: on its object or the nearest parent.
        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        // Half extents of the world box around the (scaled, turned about z) box.
        internal Vector2 HalfExtents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float w = Math.Abs(size.x * scale.x) * 0.5f, h = Math.Abs(size.y * scale.y) * 0.5f;
                double angle = transform.rotation.eulerAngles.z * Math.PI / 180.0;
                float c = (float)Math.Abs(Math.Cos(angle)), s = (float)Math.Abs(Math.Sin(angle));
                return new Vector2(w * c + h * s, w * s + h * c);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }
    }
}
