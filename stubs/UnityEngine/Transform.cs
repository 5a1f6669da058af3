// Stand-in for UnityEngine.Transform and RectTransform: local position, rotation and scale under a
// parent chain, with world position and rotation derived from them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Quaternion local = Quaternion.identity;

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get { return local; } set { local = value.Normalized(); } }

        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? local : parent.rotation * local; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value.Normalized(); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        internal Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(s.x == 0 ? 0 : worldScale.x / s.x, s.y == 0 ? 0 : worldScale.y / s.y, s.z == 0 ? 0 : worldScale.z / s.z);
            }
            Simulation.ActiveChanged(gameObject, wasActive);
        }

        /// <summary>
        /// Only the one-argument LookAt exists here; Unity also has overloads that take a Transform
        /// or a world up vector.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }

    /// <summary>
    /// RectTransform adds nothing here, unlike Unity's, which carries a rectangle with anchors,
    /// pivot and size for UI layout.
    /// </summary>
    public class RectTransform : Transform { }
}
