/*
 * Drives a shield material's hit effect. A collision stores the local contact point and sets a 500
 * timer. Update counts that timer down at 1000 per second until it reaches zero, and passes both
 * values to shader properties.
 */
using UnityEngine;

namespace TFHC_ForceShield_Shader_Sample
{
    public class ForceShieldImpactDetection : MonoBehaviour
    {
        float hitTime;
        Material mat;
        // Start is called before the first frame update
        void Start()
        {
            mat = GetComponent<Renderer>().material;
        }

        // Update is called once per frame
        void Update()
        {
            if (hitTime > 0)
            {
                hitTime -= Time.deltaTime * 1000;

                if (hitTime < 0)
                {
                    hitTime = 0;
                }
                mat.SetFloat("_HitTime", hitTime);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            // With several contacts, each one overwrites the last, so only the final contact's
            // point is kept.
            foreach (ContactPoint contact in collision.contacts)
            {
                mat.SetVector("_HitPosition", transform.InverseTransformPoint(contact.point));
                hitTime = 500;
                mat.SetFloat("_HitTime", hitTime);
            }
        }
    }
}
