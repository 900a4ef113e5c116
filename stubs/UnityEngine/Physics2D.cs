// Stand-in for Unity's Physics2D and RaycastHit2D (UnityEngine); plain C#, no engine. Light physics:
// each step the rigidbodies move by their velocity, then every pair of overlapping colliders of which one
// is a trigger raises OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D on the scripts of both objects
// (and of the rigidbody's object, when that is a parent), with the other collider as argument. Only
// enabled colliders on active objects; two colliders of one object or of one rigidbody are never paired,
// and pairs of layers set by IgnoreLayerCollision are skipped. Boxes are tested as the axis-aligned boxes
// around them. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        private readonly Collider2D hitCollider;
        internal readonly Vector2 point;
        internal readonly float fraction;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float fraction)
        {
            hitCollider = collider;
            this.point = point;
            this.fraction = fraction;
        }

        // Null when nothing was hit.
        public Collider2D collider { get { return hitCollider; } }

        // True when something was hit.
        public static implicit operator bool(RaycastHit2D hit) { return hit.hitCollider != null; }
    }

    public static class Physics2D
    {
        private static readonly bool[,] ignored = new bool[32, 32];
        private static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> contacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        // The nearest collider on a layer of layerMask that the segment from start to end touches
        // (triggers too; one that contains start is hit at start).
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestFraction = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float fraction = Cast(c, start, end);
                if (fraction < bestFraction)
                {
                    bestFraction = fraction;
                    best = new RaycastHit2D(c, start + (end - start) * fraction, fraction);
                }
            }
            return best;
        }

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            contacts.Clear();
        }

        private static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider2D collider = c as Collider2D;
                    if ((object)collider != null && !collider.destroyed && collider.enabled) list.Add(collider);
                }
            }
            return list;
        }

        // One physics step of dt seconds (called by Engine.Frame).
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null) body.Step(dt);
            }

            List<Collider2D> colliders = Colliders();
            colliders.Sort((a, b) => Left(a).CompareTo(Left(b)));
            float[] left = colliders.ConvertAll(Left).ToArray();
            float[] right = colliders.ConvertAll(Right).ToArray();
            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    if (left[j] > right[i]) break;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!Overlap(a, b)) continue;
                    Collider2D first = a.id < b.id ? a : b, second = a.id < b.id ? b : a;
                    now[((long)first.id << 32) | (uint)second.id] = new KeyValuePair<Collider2D, Collider2D>(first, second);
                }
            }

            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> pair in now)
                Notify(before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Value.Key, pair.Value.Value);
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> pair in before)
                if (!now.ContainsKey(pair.Key)) Notify("OnTriggerExit2D", pair.Value.Key, pair.Value.Value);
        }

        private static void Notify(string message, Collider2D a, Collider2D b)
        {
            Tell(message, a, b);
            Tell(message, b, a);
        }

        // The message goes to the scripts of the collider's object and of its rigidbody's object (Unity
        // sends trigger messages to disabled scripts too). A collider disabled by an earlier message of
        // the step gets no more, as in Unity.
        private static void Tell(string message, Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed || !self.enabled || !other.enabled) return;
            GameObject go = self.gameObject;
            Send(go, message, other);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != go) Send(body.gameObject, message, other);
        }

        private static void Send(GameObject go, string message, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if ((object)script != null && !script.destroyed && script.awoken) Engine.Send(script, message, other);
            }
        }

        private static float Left(Collider2D c)
        {
            BoxCollider2D box = c as BoxCollider2D;
            if ((object)box != null) return c.Center.x - box.HalfExtents.x;
            CircleCollider2D circle = c as CircleCollider2D;
            if ((object)circle != null) return c.Center.x - circle.WorldRadius;
            return c.Center.x;
        }

        private static float Right(Collider2D c)
        {
            BoxCollider2D box = c as BoxCollider2D;
            if ((object)box != null) return c.Center.x + box.HalfExtents.x;
            CircleCollider2D circle = c as CircleCollider2D;
            if ((object)circle != null) return c.Center.x + circle.WorldRadius;
            return c.Center.x;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            BoxCollider2D boxA = a as BoxCollider2D, boxB = b as BoxCollider2D;
            CircleCollider2D circleA = a as CircleCollider2D, circleB = b as CircleCollider2D;
            Vector2 ca = a.Center, cb = b.Center;
            if ((object)boxA != null && (object)boxB != null)
            {
                Vector2 ha = boxA.HalfExtents, hb = boxB.HalfExtents;
                return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
            }
            if ((object)circleA != null && (object)circleB != null)
            {
                float r = circleA.WorldRadius + circleB.WorldRadius;
                float dx = ca.x - cb.x, dy = ca.y - cb.y;
                return dx * dx + dy * dy < r * r;
            }
            if ((object)boxA != null && (object)circleB != null) return BoxCircle(ca, boxA.HalfExtents, cb, circleB.WorldRadius);
            if ((object)circleA != null && (object)boxB != null) return BoxCircle(cb, boxB.HalfExtents, ca, circleA.WorldRadius);
            return false;
        }

        private static bool BoxCircle(Vector2 boxCenter, Vector2 half, Vector2 center, float radius)
        {
            float dx = center.x - Math.Clamp(center.x, boxCenter.x - half.x, boxCenter.x + half.x);
            float dy = center.y - Math.Clamp(center.y, boxCenter.y - half.y, boxCenter.y + half.y);
            return dx * dx + dy * dy < radius * radius;
        }

        // Fraction (0..1) along start-end where the segment first touches the collider, or MaxValue.
        private static float Cast(Collider2D c, Vector2 start, Vector2 end)
        {
            Vector2 center = c.Center;
            Vector2 d = end - start;
            BoxCollider2D box = c as BoxCollider2D;
            if ((object)box != null)
            {
                Vector2 half = box.HalfExtents;
                float enter = 0f, exit = 1f;
                if (!Slab(start.x, d.x, center.x - half.x, center.x + half.x, ref enter, ref exit)) return float.MaxValue;
                if (!Slab(start.y, d.y, center.y - half.y, center.y + half.y, ref enter, ref exit)) return float.MaxValue;
                return enter;
            }
            CircleCollider2D circle = c as CircleCollider2D;
            if ((object)circle != null)
            {
                float r = circle.WorldRadius;
                Vector2 f = start - center;
                float cc = f.x * f.x + f.y * f.y - r * r;
                if (cc <= 0f) return 0f;
                float a = d.x * d.x + d.y * d.y, b = 2f * (f.x * d.x + f.y * d.y);
                float disc = b * b - 4f * a * cc;
                if (a == 0f || disc < 0f) return float.MaxValue;
                float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
                return t >= 0f && t <= 1f ? t : float.MaxValue;
            }
            return float.MaxValue;
        }

        private static bool Slab(float start, float delta, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(delta) < 1e-9f) return start >= min && start <= max;
            float t1 = (min - start) / delta, t2 = (max - start) / delta;
            if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
            enter = Math.Max(enter, t1);
            exit = Math.Min(exit, t2);
            return enter <= exit;
        }
    }
}
