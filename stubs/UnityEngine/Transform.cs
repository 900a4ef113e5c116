// Stand-in for Unity's Transform (UnityEngine): position, rotation and scale relative to the parent,
// and the child list; plain C#, no engine. World values follow the parent chain (translation, rotation,
// scale), exact for the rotations about z that a 2D game uses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where localEulerAngles can also be set to rotate
        /// the transform.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
        }

        /// <summary>
        /// Get-only in this stub, unlike Unity, where setting up rotates the transform so that its
        /// up axis points that way.
        /// </summary>
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// Get-only in this stub, unlike Unity, where setting forward rotates the transform to face
        /// that direction.
        /// </summary>
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting the parent keeps the world position, rotation and (as far as it goes) scale.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform == value) return;
                for (Transform t = value; t != null; t = t.parentTransform)
                    if (t == this) throw new System.InvalidOperationException("A transform cannot be its own ancestor.");
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = go.activeInHierarchy;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value == null ? new Vector3(1f, 1f, 1f) : value.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y),
                    Divide(worldScale.z, parentScale.z));
                if (go.inScene && !go.destroyed && wasActive != go.activeInHierarchy) Engine.ActiveChanged(go, !wasActive);
            }
        }

        // The same as setting parent (world position kept).
        public void SetParent(Transform parent) { this.parent = parent; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // foreach (Transform child in transform): the children at the time the loop starts.
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // The scale in world space, component by component.
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            Vector3 p = localPosition + localRotation * scaled;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
