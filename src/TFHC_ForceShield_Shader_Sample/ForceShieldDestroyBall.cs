using UnityEngine;

namespace TFHC_ForceShield_Shader_Sample
{
    public class ForceShieldDestroyBall : MonoBehaviour
    {

        public float lifetime = 5;

        // Start is called before the first frame update
        void Start()
        {
            // Destroys the ball lifetime seconds after Start, whether or not it hit anything.
            Destroy(gameObject, lifetime);
        }
    }
}
