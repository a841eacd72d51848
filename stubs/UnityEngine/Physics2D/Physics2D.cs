// Stand-in for Unity's Physics2D queries: rays and overlaps tested against the colliders' axis-aligned bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;

        // The body's transform when the collider has one, else the collider's, as in the engine.
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody2D body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // Hits sorted by distance; a ray starting inside a collider hits it at distance 0.
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in PhysicsWorld2D.Live())
            {
                if (InMask(c, layerMask) && RayBox(origin, dir, c.bounds, distance, out float t, out Vector2 normal))
                {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, normal = normal, distance = t, fraction = t / distance });
                }
            }
            return Fill(hits.OrderBy(h => h.distance).ToList(), results);
        }

        /// <summary>
        /// The angle argument is ignored and the box stays axis-aligned, unlike Unity, which turns
        /// it by that many degrees.
        /// </summary>
        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = DefaultRaycastLayers)
        {
            return Fill(OverlapBox(point, size, layerMask), results);
        }

        /// <summary>
        /// Here too the angle goes unused, where Unity rotates the box.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            return OverlapBox(point, size, layerMask).ToArray();
        }

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
        {
            Bounds box = collider.bounds;
            var found = PhysicsWorld2D.Live().FindAll(c => c != collider && (contactFilter.useTriggers || !c.isTrigger)
                && (!contactFilter.useLayerMask || InMask(c, contactFilter.layerMask)) && PhysicsWorld2D.Overlaps(box, c.bounds, 0f));
            return Fill(found, results);
        }

        static List<Collider2D> OverlapBox(Vector2 point, Vector2 size, int layerMask)
        {
            var box = new Bounds(point, size);
            return PhysicsWorld2D.Live().FindAll(c => InMask(c, layerMask) && PhysicsWorld2D.Overlaps(box, c.bounds, 0f));
        }

        static bool InMask(Collider2D c, int layerMask)
        {
            return ((1 << c.gameObject.layer) & layerMask) != 0;
        }

        static int Fill<T>(List<T> found, T[] results)
        {
            int n = Mathf.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, n);
            return n;
        }

        // Slab test against an axis-aligned box.
        static bool RayBox(Vector2 o, Vector2 d, Bounds b, float maxDistance, out float t, out Vector2 normal)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            t = 0f;
            normal = -d;
            if (!Slab(o.x, d.x, b.min.x, b.max.x, ref tmin, ref tmax, out _)
                || !Slab(o.y, d.y, b.min.y, b.max.y, ref tmin, ref tmax, out bool enteredY)
                || tmax <= 0f || tmin > tmax || tmin > maxDistance)
            {
                return false;
            }
            if (tmin > 0f)
            {
                t = tmin;
                normal = enteredY ? new Vector2(0f, -Mathf.Sign(d.y)) : new Vector2(-Mathf.Sign(d.x), 0f);
            }
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax, out bool entered)
        {
            entered = false;
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2)
            {
                float s = t1;
                t1 = t2;
                t2 = s;
            }
            if (t1 > tmin)
            {
                tmin = t1;
                entered = true;
            }
            tmax = Mathf.Min(tmax, t2);
            return true;
        }
    }
}
