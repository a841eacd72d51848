// Stand-in for Cinemachine's virtual camera and brain (Cinemachine): they keep their values and move nothing by themselves.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow { get; set; }

        public Transform LookAt { get; set; }

        public void ForceCameraPosition(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
    }
}
