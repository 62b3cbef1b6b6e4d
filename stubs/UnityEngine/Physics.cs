// Stand-in for the Unity engine's physics, kept plain: colliders are world-aligned boxes, a
// non-kinematic Rigidbody falls with gravity and takes forces, overlapping colliders send trigger
// and collision messages, a falling body rests on top of a solid collider, and Raycast finds the
// nearest enabled collider on a ray.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        bool enabledState = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return enabledState; }
            set { enabledState = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

        internal bool Live
        {
            get { return enabledState && !destroyed && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Every collider is an axis-aligned box here, ignoring rotation, and a capsule is taken as
        /// its bounding box; Unity collides the real rotated shapes.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 size = Vector3.Scale(LocalSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = transform.TransformPoint(LocalCenter);
            min = c - size / 2;
            max = c + size / 2;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Contact = 0.01f;

        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            triggerPairs.Clear();
            collisionPairs.Clear();
        }

        static bool Overlap(Collider a, Collider b, float margin)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            return amin.x < bmax.x + margin && amax.x > bmin.x - margin
                && amin.y < bmax.y + margin && amax.y > bmin.y - margin
                && amin.z < bmax.z + margin && amax.z > bmin.z - margin;
        }

        static void Send(Collider to, string message, object arg)
        {
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            // Disabled behaviours get no message here, while Unity also sends collision and
            // trigger messages to disabled MonoBehaviours.
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                    if (!mb.destroyed && mb.isActiveAndEnabled) mb.Send(message, arg);
        }

        /// <summary>One fixed step: moves the bodies, rests falling ones on solid colliders, and sends the contact messages.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider> live = Engine.colliders.Where(c => c.Live).ToList();
            List<Rigidbody> bodies = live.Select(c => c.attachedRigidbody).Where(r => r != null && !r.isKinematic).Distinct().ToList();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                foreach (Collider own in live.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                    foreach (Collider other in live.Where(c => !c.isTrigger && c.attachedRigidbody != rb))
                    {
                        if (!Overlap(own, other, 0) || rb.velocity.y > 0) continue;
                        own.Bounds(out Vector3 omin, out Vector3 omax);
                        other.Bounds(out Vector3 min, out Vector3 max);
                        // A body is only lifted onto the top of a collider it overlaps while not
                        // rising, with no sideways or downward push-out, unlike Unity's contact
                        // solving.
                        if (omin.y < max.y && omax.y - max.y > 0 && max.y - omin.y <= Math.Max(0.5f, -rb.velocity.y * dt * 2))
                        {
                            rb.transform.position += new Vector3(0, max.y - omin.y, 0);
                            rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                        }
                    }
            }

            var boxes = live.Select(c =>
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                return (c, min, max, rb: c.attachedRigidbody);
            }).OrderBy(x => x.min.x).ToList();
            HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
            HashSet<(Collider, Collider)> collisions = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x + Contact; j++)
                {
                    var A = boxes[i];
                    var B = boxes[j];
                    Collider a = A.c, b = B.c;
                    if ((A.rb == null && B.rb == null) || (A.rb != null && A.rb == B.rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    float m = trigger ? 0 : Contact;
                    if (!(A.min.x < B.max.x + m && A.max.x > B.min.x - m && A.min.y < B.max.y + m && A.max.y > B.min.y - m
                        && A.min.z < B.max.z + m && A.max.z > B.min.z - m)) continue;
                    (Collider, Collider) key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    // Only OnCollisionEnter is sent for solid contacts, and only Enter or Stay for
                    // triggers; Unity also sends OnCollisionStay, OnCollisionExit and
                    // OnTriggerExit.
                    if (trigger)
                    {
                        triggers.Add(key);
                        string message = triggerPairs.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, message, b);
                        Send(b, message, a);
                    }
                    else
                    {
                        collisions.Add(key);
                        if (collisionPairs.Contains(key)) continue;
                        Send(a, "OnCollisionEnter", new Collision { collider = b });
                        Send(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            triggerPairs = triggers;
            collisionPairs = collisions;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Engine.colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (!Slab(ray, min, max, out float enter) || enter > best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The distance at which the ray enters the box; a ray that starts inside does not hit it.</summary>
        static bool Slab(Ray ray, Vector3 min, Vector3 max, out float enter)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { enter = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            enter = tmin;
            return tmax >= tmin && tmin >= 0;
        }
    }
}
