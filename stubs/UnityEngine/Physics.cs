// Stand-in for the Unity engine (UnityEngine): colliders, Rigidbody and Physics on axis-aligned bounds.
// Written for this project; not Unity's code. No simulation: overlaps give trigger and collision
// messages, and queries test bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shape of an object. Its bounds: the world axis-aligned box around it.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return Physics.Enclose(transform.TransformPoint, Vector3.zero, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds() { return Physics.Enclose(transform.TransformPoint, center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        /// <summary>The axis it lies along: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds WorldBounds() { return Physics.Capsule(transform, center, radius, height, direction); }
    }

    /// <summary>A capsule along y.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;

        internal override Bounds WorldBounds() { return Physics.Capsule(transform, center, radius, height, 1); }
    }

    /// <summary>Makes its object's colliders, and those of its children, take part in trigger and collision messages.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    /// <summary>The other side of a collision.</summary>
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider is null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> s_pairs = new HashSet<(Collider, Collider)>();

        /// <summary>The colliders whose bounds meet the box (its axis-aligned enclosure when turned).</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Bounds box = Enclose(p => center + orientation * p, Vector3.zero, halfExtents);
            return Active().FindAll(c => c.bounds.Intersects(box)).ToArray();
        }

        /// <summary>The nearest collider whose bounds the ray enters, leaving out those that hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Active())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float t = Enter(b, origin, d);
                if (t < best)
                {
                    best = t;
                    hit = new RaycastHit { collider = c, point = origin + d * t, distance = t };
                }
            }
            return !(hit.collider is null);
        }

        /// <summary>Ray distance to where it enters the box (slab test), or infinity.</summary>
        static float Enter(Bounds b, Vector3 o, Vector3 d)
        {
            Vector3 lo = b.min, hi = b.max;
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return float.PositiveInfinity;
            }
            return tMin;
        }

        static List<Collider> Active()
        {
            var found = new List<Collider>();
            foreach (Component c in Engine.s_components)
                if (c is Collider col && col.enabled && !col.m_destroyed && col.gameObject.activeInHierarchy) found.Add(col);
            return found;
        }

        /// <summary>The world box around a local box (center, extents) whose corners go through toWorld.</summary>
        internal static Bounds Enclose(Func<Vector3, Vector3> toWorld, Vector3 center, Vector3 extents)
        {
            var box = new Bounds(toWorld(center - extents), Vector3.zero);
            for (int i = 1; i < 8; i++)
                box.Encapsulate(toWorld(center + new Vector3((i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z)));
            return box;
        }

        /// <summary>A capsule's box: 2 radius across, its height (at least 2 radius) along its axis.</summary>
        internal static Bounds Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            float along = Math.Max(height / 2, radius);
            var extents = new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
            return Enclose(t.TransformPoint, center, extents);
        }

        static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; !(t is null); t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
            return false;
        }

        /// <summary>
        /// The frame's physics messages: for each overlapping pair on different objects with a Rigidbody on
        /// either side, OnTriggerEnter (first frame) then OnTriggerStay if either is a trigger, else
        /// OnCollisionEnter (first frame); both sides get them.
        /// </summary>
        internal static void Simulate()
        {
            List<Collider> colliders = Active();
            var now = new HashSet<(Collider, Collider)>();
            var touching = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(HasBody(a) || HasBody(b)) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    touching.Add((a, b, !s_pairs.Contains((a, b))));
                }
            }
            s_pairs = now;
            foreach ((Collider a, Collider b, bool entered) in touching)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    if (entered)
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    Engine.Send(a.gameObject, "OnTriggerStay", b);
                    Engine.Send(b.gameObject, "OnTriggerStay", a);
                }
                else if (entered)
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b));
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
        }
    }
}
