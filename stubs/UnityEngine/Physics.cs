// Stand-in for Unity's physics: no simulation. Rigidbody keeps its velocities, AddForce/AddTorque change
// them by ForceMode, and the frame moves a non-kinematic body by its velocity (no gravity, no contacts).
// The queries test the enabled colliders of active objects by their world bounds (axis-aligned boxes).
// Contacts are sent by the host, with a Collider or a Collision it made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public float drag;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Acceleration is scaled by the frame's deltaTime, unlike Unity, which applies it over the
        /// fixed timestep; a kinematic body also takes the change here, where Unity leaves it
        /// unaffected.
        /// </summary>
        static Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.Acceleration ? f * Time.deltaTime : f;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode);

        internal void Step(float dt)
        {
            // Drag and constraints are never read, unlike Unity, where drag slows the body and
            // constraints freeze the chosen axes.
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>Half the size of the collider's box in its own space.</summary>
        internal virtual Vector3 LocalExtents => Vector3.one * 0.5f;

        internal (Vector3 min, Vector3 max) WorldBounds()
        {
            Vector3 c = transform.position, s = transform.lossyScale, e = LocalExtents;
            e = new Vector3(Mathf.Abs(e.x * s.x), Mathf.Abs(e.y * s.y), Mathf.Abs(e.z * s.z));
            return (c - e, c + e);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalExtents => Vector3.one * radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 LocalExtents => new Vector3(radius, Mathf.Max(height / 2, radius), radius);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity = default)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        internal static void Reset() => ignored.Clear();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b));

        static IEnumerable<Collider> Colliders(int mask) =>
            Engine.Components<Collider>().Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (var c in Colliders(layerMask))
            {
                var (min, max) = c.WorldBounds();
                Vector3 r = Vector3.one * radius;
                if (Slab(origin, d, min - r, max + r, out float t, out Vector3 n) && t <= maxDistance && (!found || t < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * t - n * radius, normal = n, distance = t, collider = c };
                }
            }
            return found;
        }

        // Where a ray first meets a box from outside, and the face's normal; as in Unity, a box that holds
        // the ray's origin is not hit.
        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tHit, out Vector3 normal)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            normal = Vector3.zero;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            tHit = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
                }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            tHit = tMin;
            return normal != Vector3.zero;
        }

        static float Distance(Vector3 p, (Vector3 min, Vector3 max) b)
        {
            Vector3 q = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
            return Vector3.Distance(p, q);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => Distance(position, c.WorldBounds()) <= radius).ToArray();

        /// <summary>
        /// Tests 33 evenly spaced points from point0 to point1 rather than the whole segment, so it
        /// only approximates Unity's exact capsule overlap.
        /// </summary>
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(c => Enumerable.Range(0, 33).Any(i => Distance(Vector3.Lerp(point0, point1, i / 32f), c.WorldBounds()) <= radius)).ToArray();
    }
}
