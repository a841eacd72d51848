// Stand-in for Unity's 2D physics step: gravity, forces, push-out from solid boxes, trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld2D
    {
        const float Skin = 0.01f;
        const float DefaultFriction = 0.4f;

        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

        class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        static List<Contact> contacts = new List<Contact>();
        static List<Collider2D> live = new List<Collider2D>();
        static List<Rigidbody2D> owners = new List<Rigidbody2D>();

        internal static void Register<T>(List<T> list, T item) where T : Object
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        // Enabled colliders on active objects, in the order they were enabled.
        internal static List<Collider2D> Live()
        {
            colliders.RemoveAll(c => c == null);
            return colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        internal static bool Overlaps(Bounds a, Bounds b, float margin)
        {
            return a.min.x < b.max.x + margin && b.min.x < a.max.x + margin
                && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;
        }

        public static void EngineReset()
        {
            colliders.Clear();
            bodies.Clear();
            contacts.Clear();
            Physics2D.gravity = new Vector2(0f, -9.81f);
        }

        public static void EngineFixedStep(float dt)
        {
            bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (rb.gameObject.activeInHierarchy && rb.bodyType != RigidbodyType2D.Static)
                {
                    Integrate(rb, dt);
                }
                rb.force = Vector2.zero;
                rb.target = null;
            }
            live = Live();
            owners = live.ConvertAll(c => c.attachedRigidbody);
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (rb != null && rb.gameObject.activeInHierarchy && rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    Resolve(rb);
                }
            }
            UpdateContacts();
        }

        static void Integrate(Rigidbody2D rb, float dt)
        {
            if (rb.bodyType == RigidbodyType2D.Dynamic)
            {
                Vector2 v = rb.velocity + (Physics2D.gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.velocity = v / (1f + rb.drag * dt);
            }
            Vector3 p = rb.transform.position;
            Vector2 next = rb.target ?? new Vector2(p.x, p.y) + rb.velocity * dt;
            // This step moves the position only and integrates no angular motion, whereas Unity
            // also turns a dynamic body under torque or off-centre contacts unless its rotation is
            // frozen.
            rb.transform.position = new Vector3(next.x, next.y, p.z);
        }

        static bool Solid(int i, int j)
        {
            return !live[i].isTrigger && !live[j].isTrigger && !ReferenceEquals(owners[i], owners[j]);
        }

        // Pushes each solid collider of the body out of the others it overlaps, the largest overlap first.
        static void Resolve(Rigidbody2D rb)
        {
            for (int i = 0; i < live.Count; i++)
            {
                if (!ReferenceEquals(owners[i], rb) || live[i].isTrigger)
                {
                    continue;
                }
                for (int pass = 0; pass < 8; pass++)
                {
                    Bounds a = live[i].bounds;
                    int best = -1;
                    float bestArea = 0f;
                    for (int j = 0; j < live.Count; j++)
                    {
                        if (!Solid(i, j))
                        {
                            continue;
                        }
                        Bounds b = live[j].bounds;
                        float ox = Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x);
                        float oy = Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y);
                        if (ox > 0f && oy > 0f && ox * oy > bestArea)
                        {
                            best = j;
                            bestArea = ox * oy;
                        }
                    }
                    if (best < 0)
                    {
                        break;
                    }
                    Separate(rb, i, best);
                }
            }
        }

        // Pushes along the axis of least penetration. Against a dynamic body the push and the approach
        // speed are shared by mass; against anything else the body's speed into it is removed, and
        // friction slows the sliding in proportion.
        static void Separate(Rigidbody2D rb, int i, int j)
        {
            Bounds a = live[i].bounds, b = live[j].bounds;
            float left = a.max.x - b.min.x, right = b.max.x - a.min.x, down = a.max.y - b.min.y, up = b.max.y - a.min.y;
            float px = Mathf.Min(left, right), py = Mathf.Min(down, up);
            Vector2 n = px < py ? new Vector2(left < right ? -1f : 1f, 0f) : new Vector2(0f, down < up ? -1f : 1f);
            float depth = Mathf.Min(px, py);
            Rigidbody2D other = owners[j];
            Vector2 va = rb.velocity;
            // No friction acts between two dynamic bodies here, unlike Unity, where it also slows
            // their sliding against each other.
            if (other != null && other.bodyType == RigidbodyType2D.Dynamic)
            {
                float share = other.mass / (rb.mass + other.mass);
                Shift(rb.transform, n * depth * share);
                Shift(other.transform, n * -depth * (1f - share));
                Vector2 vb = other.velocity;
                if (Vector2.Dot(va - vb, n) < 0f)
                {
                    float common = Vector2.Dot(va * rb.mass + vb * other.mass, n) / (rb.mass + other.mass);
                    rb.velocity = va + n * (common - Vector2.Dot(va, n));
                    other.velocity = vb + n * (common - Vector2.Dot(vb, n));
                }
                return;
            }
            Shift(rb.transform, n * depth);
            float into = -Vector2.Dot(va, n);
            if (into <= 0f)
            {
                return;
            }
            Vector2 slide = va + n * into;
            float drop = Mathf.Sqrt(Friction(live[i]) * Friction(live[j])) * into;
            rb.velocity = slide.magnitude <= drop ? Vector2.zero : slide - slide.normalized * drop;
        }

        static float Friction(Collider2D c)
        {
            return c.sharedMaterial != null ? c.sharedMaterial.friction : DefaultFriction;
        }

        static void Shift(Transform t, Vector2 delta)
        {
            t.position += new Vector3(delta.x, delta.y, 0f);
        }

        static bool Moving(Rigidbody2D rb)
        {
            return rb != null && rb.bodyType != RigidbodyType2D.Static;
        }

        // Triggers need a moving (dynamic or kinematic) body on one side, solid contacts a dynamic one;
        // solid contacts count while within the skin.
        static void UpdateContacts()
        {
            var bounds = live.ConvertAll(c => c.bounds);
            var now = new List<Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody2D ri = owners[i], rj = owners[j];
                    if (ReferenceEquals(ri, rj))
                    {
                        continue;
                    }
                    bool trigger = live[i].isTrigger || live[j].isTrigger;
                    bool counts = trigger ? Moving(ri) || Moving(rj)
                        : (ri != null && ri.bodyType == RigidbodyType2D.Dynamic) || (rj != null && rj.bodyType == RigidbodyType2D.Dynamic);
                    if (counts && Overlaps(bounds[i], bounds[j], trigger ? 0f : Skin))
                    {
                        now.Add(new Contact { a = live[i], b = live[j], trigger = trigger });
                    }
                }
            }
            List<Contact> before = contacts;
            contacts = now;
            foreach (Contact c in now)
            {
                bool was = Find(before, c);
                if (c.trigger)
                {
                    Send(c, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
                else if (!was)
                {
                    Send(c, "OnCollisionEnter2D");
                }
            }
            foreach (Contact c in before)
            {
                if (!Find(now, c))
                {
                    Send(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
                }
            }
        }

        static bool Find(List<Contact> list, Contact c)
        {
            return list.Exists(x => x.trigger == c.trigger && ReferenceEquals(x.a, c.a) && ReferenceEquals(x.b, c.b));
        }

        static void Send(Contact c, string message)
        {
            Send(c.a, c.b, c.trigger, message);
            Send(c.b, c.a, c.trigger, message);
        }

        static void Send(Collider2D to, Collider2D other, bool trigger, string message)
        {
            GameObject go = to.gameObject;
            if (go != null)
            {
                go.SendMessage(message, trigger ? (object)other : new Collision2D(other, to), SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
