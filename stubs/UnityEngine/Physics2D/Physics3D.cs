// Stand-in for Unity's 3D physics, used only by the force-shield sample: value holders, nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // No 3D world is simulated, so the force goes nowhere.
        public void AddForce(Vector3 force)
        {
        }
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }
}
