// Stand-in for Unity's physics, plain: no physics engine is rebuilt. Bodies of mass 1 fall by gravity
// and move by their velocity each fixed step. Box and sphere colliders are axis-aligned boxes; a
// MeshCollider is its transform's unit box, turned with it. A moving body that ends a step in a box
// without a Rigidbody is lifted onto it; one whose box sinks below a MeshCollider's surface (found by
// the ray down through its middle) is lifted onto the surface and loses the part of its velocity that
// goes into it. A body made kinematic stops. Contacts that begin send OnCollisionEnter to both sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        private Vector3 force;
        private bool kinematic;

        public Vector3 velocity { get; set; }
        /// <summary>A body made kinematic stops.</summary>
        public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = Vector3.zero; } }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        internal bool moves { get { return !isKinematic && constraints != RigidbodyConstraints.FreezeAll; } }

        public void AddForce(Vector3 force) { this.force += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        /// <summary>
        /// The position is ignored, so no spin results here, while Unity also applies the torque
        /// that an off-centre force gives.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

        internal void Integrate(float dt)
        {
            if (moves)
            {
                velocity += (Physics.gravity + force) * dt;
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The box in its own frame: its center in the world, its size before turning.</summary>
        public abstract Bounds bounds { get; }

        internal virtual Quaternion turn { get { return Quaternion.identity; } }

        /// <summary>Casts against this box in its own frame; a ray that starts inside it does not hit it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Bounds box = bounds;
            Quaternion back = Quaternion.Inverse(turn);
            Vector3 origin = back * (ray.origin - box.center), direction = back * ray.direction;
            Vector3 min = -box.extents, max = box.extents;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            if (o[0] > lo[0] && o[0] < hi[0] && o[1] > lo[1] && o[1] < hi[1] && o[2] > lo[2] && o[2] < hi[2]) return false;
            float enter = 0, exit = float.MaxValue;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; axis = i; }
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            if (axis < 0 || enter > maxDistance) return false;
            float[] n = new float[3];
            n[axis] = d[axis] > 0 ? -1 : 1;
            hitInfo.distance = enter;
            hitInfo.point = ray.origin + ray.direction * enter;
            hitInfo.normal = turn * new Vector3(n[0], n[1], n[2]);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Physics.Box(transform, center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds { get { return Physics.Box(transform, center, Vector3.one * (radius * 2)); } }
    }

    /// <summary>A placeholder for its missing mesh: the unit box under its transform, turned with it.</summary>
    public class MeshCollider : Collider
    {
        public override Bounds bounds { get { return Physics.Box(transform, Vector3.zero, Vector3.one); } }
        internal override Quaternion turn { get { return transform.rotation; } }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(t.lossyScale, size);
            return new Bounds(t.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }

        /// <summary>The nearest enabled collider on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if (c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        private static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Simulation.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider collider && collider.enabled) list.Add(collider);
            return list;
        }

        private const float touch = 0.001f;

        private static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x + touch && bmin.x <= amax.x + touch
                && amin.y <= bmax.y + touch && bmin.y <= amax.y + touch
                && amin.z <= bmax.z + touch && bmin.z <= amax.z + touch;
        }

        /// <summary>The surface of a MeshCollider on the ray down through the middle of a box, at or above its bottom.</summary>
        private static bool Under(Collider mesh, Bounds box, out RaycastHit hit)
        {
            var ray = new Ray(box.center + new Vector3(0, box.extents.y, 0), Vector3.down);
            return mesh.Raycast(ray, out hit, float.MaxValue) && hit.point.y >= box.min.y - touch;
        }

        private static bool Touch(Collider a, Bounds boxA, Collider b, Bounds boxB)
        {
            if (a is MeshCollider) return Under(a, boxB, out _);
            if (b is MeshCollider) return Under(b, boxA, out _);
            return Overlap(boxA, boxB);
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            List<Collider> statics = colliders.FindAll(c => c.GetComponent<Rigidbody>() == null);

            foreach (GameObject go in Simulation.objects.ToArray())
            {
                if (!go.activeInHierarchy || !(go.GetComponent<Rigidbody>() is Rigidbody body)) continue;
                body.Integrate(dt);
                if (!body.moves) continue;
                foreach (Component own in go.components)
                {
                    if (!(own is Collider collider) || !collider.enabled) continue;
                    // Only colliders without a Rigidbody push a body out; two bodies pass through
                    // each other here, unlike in Unity, which keeps them apart, though they still
                    // get OnCollisionEnter.
                    foreach (Collider ground in statics)
                    {
                        Bounds box = collider.bounds;
                        Vector3 normal = Vector3.up;
                        float lift;
                        if (ground is MeshCollider)
                        {
                            if (!Under(ground, box, out RaycastHit hit)) continue;
                            lift = hit.point.y - box.min.y;
                            normal = hit.normal;
                        }
                        else
                        {
                            if (!Overlap(box, ground.bounds)) continue;
                            // The body is always lifted onto the top of the other box, even when
                            // it enters from the side, where Unity would push it out along the
                            // shallowest way and keep its sideways velocity only if nothing blocks
                            // it.
                            lift = ground.bounds.max.y - box.min.y;
                        }
                        if (lift > 0) body.transform.position += new Vector3(0, lift, 0);
                        float into = Vector3.Dot(body.velocity, normal);
                        if (into < 0) body.velocity -= normal * into;
                    }
                }
            }

            int n = colliders.Count;
            var boxes = new Bounds[n];
            var bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                boxes[i] = colliders[i].bounds;
                bodies[i] = colliders[i].GetComponent<Rigidbody>();
            }
            var now = new HashSet<(Collider, Collider)>();
            var began = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if ((bodies[i] == null || bodies[i].isKinematic) && (bodies[j] == null || bodies[j].isKinematic)) continue;
                    Collider a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !Touch(a, boxes[i], b, boxes[j])) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) began.Add((a, b));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);

            // Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay while a contact
            // lasts and OnCollisionExit when it ends.
            foreach (var (a, b) in began)
            {
                Vector3 va = Velocity(a), vb = Velocity(b);
                Send(a, new Collision { gameObject = b.gameObject, collider = b, relativeVelocity = vb - va });
                Send(b, new Collision { gameObject = a.gameObject, collider = a, relativeVelocity = va - vb });
            }
        }

        private static Vector3 Velocity(Collider c)
        {
            Rigidbody body = c.GetComponent<Rigidbody>();
            return body == null ? Vector3.zero : body.velocity;
        }

        private static void Send(Collider to, Collision collision)
        {
            if (to.destroyed) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Simulation.Send(b, "OnCollisionEnter", collision);
        }
    }
}
