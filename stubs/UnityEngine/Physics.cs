// A plain stand-in for Unity's engine, not Unity's code: colliders are axis-aligned boxes in world
// space, a Rigidbody moves by its velocity but not into a solid collider, and rays find the
// nearest solid collider they enter.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 WorldCenter => transform.position + transform.rotation * Center;
        internal bool Live => enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Whether this box, moved by shift, overlaps the other (touching is not overlapping).
        /// </summary>
        internal bool Overlaps(Collider other, Vector3 shift)
        {
            Vector3 d = WorldCenter + shift - other.WorldCenter, e = Extents + other.Extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Center => center;
        internal override Vector3 Extents => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2;
        public float radius = 0.5f;

        internal override Vector3 Center => center;
        internal override Vector3 Extents => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>
        /// Moves one axis at a time, so it slides along a solid collider instead of into it.
        /// </summary>
        internal override void Tick(float deltaTime)
        {
            Collider[] own = GetComponents<Collider>().Where(c => c.Live && !c.isTrigger).ToArray();
            Vector3 step = velocity * deltaTime;
            foreach (Vector3 s in new[] { new Vector3(step.x, 0, 0), new Vector3(0, step.y, 0), new Vector3(0, 0, step.z) })
            {
                if (!Engine.Colliders.Any(o => o.gameObject != gameObject && !o.isTrigger && own.Any(c => c.Overlaps(o, s))))
                {
                    transform.position += s;
                }
            }
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled solid collider that the ray enters within maxDistance; one the ray
        /// starts inside does not count.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.Colliders.Where(c => !c.isTrigger))
            {
                Vector3 lo = c.WorldCenter - c.Extents, hi = c.WorldCenter + c.Extents;
                float enter = float.MinValue, exit = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    if (Math.Abs(d[k]) < 1e-7f)
                    {
                        if (origin[k] <= lo[k] || origin[k] >= hi[k])
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = (lo[k] - origin[k]) / d[k], t2 = (hi[k] - origin[k]) / d[k];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter < exit && enter <= best)
                {
                    best = enter;
                    hit.transform = c.transform;
                }
            }
            return hit.transform != null;
        }
    }
}
