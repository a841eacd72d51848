// Stand-in for Unity's 2D colliders: each is an axis-aligned box from transform position, offset, size and scale; rotation ignored.
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        public Bounds bounds
        {
            get
            {
                GetShape(out Vector2 center, out Vector2 extent);
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                return new Bounds(new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z),
                    new Vector3(Mathf.Abs(extent.x * s.x), Mathf.Abs(extent.y * s.y), 0f));
            }
        }

        // Local box of the shape: its centre (offset included) and full size.
        internal virtual void GetShape(out Vector2 center, out Vector2 extent)
        {
            center = offset;
            extent = Vector2.zero;
        }

        protected void OnEnable()
        {
            PhysicsWorld2D.Register(PhysicsWorld2D.colliders, this);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetShape(out Vector2 center, out Vector2 extent)
        {
            center = offset;
            extent = size;
        }
    }

    /// <summary>
    /// The rounded ends count as box corners, so contacts there come sooner than in Unity, which
    /// uses the true capsule outline.
    /// </summary>
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetShape(out Vector2 center, out Vector2 extent)
        {
            center = offset;
            extent = size;
        }
    }

    /// <summary>
    /// Slopes and hollows fill in to the points' bounding box, unlike Unity, which collides with
    /// the outline itself.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override void GetShape(out Vector2 center, out Vector2 extent)
        {
            float x0 = points[0].x, x1 = x0, y0 = points[0].y, y1 = y0;
            foreach (Vector2 p in points)
            {
                x0 = Mathf.Min(x0, p.x);
                x1 = Mathf.Max(x1, p.x);
                y0 = Mathf.Min(y0, p.y);
                y1 = Mathf.Max(y1, p.y);
            }
            center = offset + new Vector2((x0 + x1) / 2f, (y0 + y1) / 2f);
            extent = new Vector2(x1 - x0, y1 - y0);
        }
    }
}
