// Stand-in for Unity's Rigidbody2D (UnityEngine); plain C#, no engine. Each physics step (Physics2D)
// the accumulated force changes the velocity (mass 1, no gravity), the linear drag slows it as Unity's
// does (velocity *= 1 / (1 + dt * drag)) and the velocity moves the transform. No collision response.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        private const float mass = 1f;
        [System.NonSerialized] private Vector2 force;
        [System.NonSerialized] private float? targetAngle;

        public Vector2 velocity { get; set; }

        // Linear drag, set in the prefab (0: none).
        public float drag;

        // Applied over the next physics step.
        public void AddForce(Vector2 force) { this.force = this.force + force; }

        // The body turns to that angle (degrees about z) in the next physics step.
        public void MoveRotation(float angle) { targetAngle = angle; }

        internal void Step(float dt)
        {
            velocity = (velocity + force * (dt / mass)) * (1f / (1f + dt * drag));
            force = Vector2.zero;
            if (targetAngle.HasValue)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, targetAngle.Value);
                targetAngle = null;
            }
            Vector2 v = velocity;
            transform.position = transform.position + new Vector3(v.x * dt, v.y * dt, 0f);
        }
    }
}
