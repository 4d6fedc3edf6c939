// Stand-in for the engine's physics (not the engine's code), kept plain: colliders as boxes and
// spheres, raycasts, trigger messages, character controllers standing on colliders, rigidbody
// velocity and forces, and nav agents walking straight to their destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // World-space shape: a sphere (radius >= 0) or an axis-aligned box.
        internal virtual bool IsSphere { get { return false; } }
        internal virtual Vector3 WorldCenter { get { return transform.position; } }
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
        internal virtual float WorldRadius { get { return 0f; } }

        internal Vector3 Min { get { return IsSphere ? WorldCenter - Vector3.one * WorldRadius : WorldCenter - HalfSize; } }
        internal Vector3 Max { get { return IsSphere ? WorldCenter + Vector3.one * WorldRadius : WorldCenter + HalfSize; } }

        internal bool Contains(Vector3 p)
        {
            if (IsSphere) return (p - WorldCenter).sqrMagnitude < WorldRadius * WorldRadius;
            Vector3 min = Min, max = Max;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            if (IsSphere)
            {
                Vector3 d = p - WorldCenter;
                return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
            }
            Vector3 min = Min, max = Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal bool Overlaps(Collider o)
        {
            if (IsSphere && o.IsSphere)
            {
                float r = WorldRadius + o.WorldRadius;
                return (WorldCenter - o.WorldCenter).sqrMagnitude <= r * r;
            }
            if (IsSphere) return (o.ClosestPoint(WorldCenter) - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius;
            if (o.IsSphere) return o.Overlaps(this);
            Vector3 a0 = Min, a1 = Max, b0 = o.Min, b1 = o.Max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }

        internal bool Raycast(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 o = ray.origin, d = ray.direction;
            if (IsSphere)
            {
                Vector3 m = o - WorldCenter;
                float b = Vector3.Dot(m, d), c = m.sqrMagnitude - WorldRadius * WorldRadius;
                float disc = b * b - c;
                if (disc < 0) return false;
                distance = -b - Mathf.Sqrt(disc);
                return distance >= 0;
            }
            Vector3 min = Min, max = Max;
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        /// <summary>
        /// The half size follows lossyScale but ignores rotation, so a rotated box stays
        /// axis-aligned here. Unity's BoxCollider turns with its transform.
        /// </summary>
        internal override Vector3 HalfSize
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override bool IsSphere { get { return true; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float WorldRadius { get { return radius * MaxAbs(transform.lossyScale); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override bool IsSphere { get { return true; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        /// <summary>
        /// The capsule is handled as a sphere whose radius is the larger of radius and half the
        /// height. Unity uses a true capsule shape.
        /// </summary>
        internal override float WorldRadius { get { return Mathf.Max(radius, height / 2f) * MaxAbs(transform.lossyScale); } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        internal override bool IsSphere { get { return true; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float WorldRadius { get { return Mathf.Max(radius, height / 2f) * MaxAbs(transform.lossyScale); } }
        float Bottom { get { return WorldCenter.y - height / 2f * Mathf.Abs(transform.lossyScale.y); } }

        /// <summary>
        /// The transform moves by the full motion through any collider, and the bottom is only set
        /// onto the highest top found below the centre. So it never returns Sides or Above, unlike
        /// Unity's Move, which stops at obstacles in every direction.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            float oldBottom = Bottom;
            transform.position += motion;
            Vector3 c = WorldCenter;
            float bottom = Bottom;
            float floor = float.MinValue;
            foreach (Collider col in Physics.All())
            {
                if (col.isTrigger || col.gameObject == gameObject || col is CharacterController) continue;
                Vector3 min = col.Min, max = col.Max;
                if (c.x < min.x || c.x > max.x || c.z < min.z || c.z > max.z) continue;
                float top = col.IsSphere ? col.WorldCenter.y + col.WorldRadius : max.y;
                if (top <= oldBottom + 0.01f && top > floor) floor = top;
            }
            if (floor > float.MinValue && bottom <= floor)
            {
                // Set exactly, so a controller standing still keeps the very same height each frame.
                Vector3 p = transform.position, s = transform.lossyScale;
                transform.position = new Vector3(p.x, floor - (transform.rotation * Vector3.Scale(s, center)).y + height / 2f * Mathf.Abs(s.y), p.z);
                return CollisionFlags.Below;
            }
            return CollisionFlags.None;
        }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;

        /// <summary>
        /// The velocity changes at once, and there is no ForceMode argument. In Unity a force is
        /// applied during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> All()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction), out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider col in All())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0 || col.Contains(ray.origin)) continue;
                if (col.Raycast(ray, out float d) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
                }
            }
            return found;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    // Bodies only drift by their velocity: no gravity is added even with
                    // useGravity set, and they pass through colliders. Unity's rigidbodies fall
                    // and collide.
                    if (c is Rigidbody rb && !rb.isKinematic && !rb.destroyed) go.transform.position += rb.velocity * dt;
                    if (c is AI.NavMeshAgent agent && !agent.destroyed) agent.Walk(dt);
                }
            }
        }

        static bool HasBody(Collider c, Rigidbody attached)
        {
            return attached != null || c.GetComponentInParent<CharacterController>() != null;
        }

        internal static void SendTriggers()
        {
            List<Collider> all = All();
            List<Rigidbody> attached = all.ConvertAll(c => c.GetComponentInParent<Rigidbody>());
            var body = new List<bool>(all.Count);
            for (int i = 0; i < all.Count; i++) body.Add(HasBody(all[i], attached[i]));
            List<Vector3> min = all.ConvertAll(c => c.Min), max = all.ConvertAll(c => c.Max);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !(body[i] || body[j])) continue;
                    if (attached[i] != null && attached[i] == attached[j]) continue; // colliders of one rigidbody
                    if (min[i].x > max[j].x || max[i].x < min[j].x || min[i].z > max[j].z || max[i].z < min[j].z) continue;
                    if (min[i].y > max[j].y || max[i].y < min[j].y || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                }
            foreach (var pair in now)
            {
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed
                    && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy
                    && pair.Item1.enabled && pair.Item2.enabled)
                    Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((Collider, Collider) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.GetComponentInParent<Rigidbody>();
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && !go.destroyed) Messages.Send(c, message, other);
        }

        internal static void Reset() { touching.Clear(); }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 destination;
        bool hasPath;

        /// <summary>
        /// This always returns true, where Unity returns false if no path can be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        /// <summary>
        /// The agent turns at once and walks straight toward the target on the horizontal plane,
        /// ignoring the NavMesh, obstacles and acceleration. A Unity agent follows a computed path
        /// with acceleration and angular speed limits.
        /// </summary>
        internal void Walk(float dt)
        {
            if (!enabled || isStopped || !hasPath) return;
            Vector3 to = destination - transform.position;
            to.y = 0;
            if (to.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) return;
            transform.rotation = Quaternion.LookRotation(to);
            transform.position += Vector3.MoveTowards(Vector3.zero, to, speed * dt);
        }
    }
}
