// Stand-in for Unity's Rigidbody2D: velocity, forces and body type, moved by the plain step in PhysicsWorld2D.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        internal Vector2 force;
        internal Vector2? target;
        RigidbodyType2D type;
        Vector2 v;

        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                {
                    v = Vector2.zero;
                }
            }
        }

        public bool isKinematic
        {
            get { return type == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        // A static body keeps zero velocity, as in the engine.
        public Vector2 velocity
        {
            get { return v; }
            set
            {
                if (type != RigidbodyType2D.Static)
                {
                    v = value;
                }
            }
        }

        // Force is spread over the next step (force / mass * dt); Impulse changes velocity now.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                v += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        // The body is placed there at the next physics step.
        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        protected void OnEnable()
        {
            PhysicsWorld2D.Register(PhysicsWorld2D.bodies, this);
        }
    }
}
