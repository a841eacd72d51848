using UnityEngine;

namespace TFHC_ForceShield_Shader_Sample
{

    public class ForceShieldShootBall : MonoBehaviour
    {
        /// <summary>
        /// This is passed once to AddForce in its default mode, so the resulting speed depends on
        /// the bullet's mass and the physics step.
        /// </summary>
        public float speed = 1000;
        /// <summary>
        /// Depth in front of the camera at which the mouse point is projected. The ball aims at a
        /// point 10 units out. Camera.main requires a camera tagged MainCamera.
        /// </summary>
        float distance = 10.0f;
        public Rigidbody bullet;
        public Transform origshoot;
        // Update is called once per frame
        void Update()
        {
            //if the mouse or gamepad is clicked
            if (Input.GetButtonDown("Fire1"))
            {
                //calculate a position at the given distance from the camera
                //based on the mouse position
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
                //convert the position from screen space to world space
                mousePos = Camera.main.ScreenToWorldPoint(mousePos);

                //instantiate the bullet
                Rigidbody newBullet = Instantiate(bullet, transform.position, Quaternion.identity);

                //make the bullet look at the calculated mouse position in world space
                newBullet.transform.LookAt(mousePos);

                //use the physics engine to push the bullet forwards
                newBullet.AddForce(newBullet.transform.forward * speed);
            }
        }
    }
}
