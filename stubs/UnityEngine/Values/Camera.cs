// Stand-in for Unity's Camera (projection values kept, screen-to-world by plain formula) and Light.
using System;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public DepthTextureMode depthTextureMode { get; set; }

        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled && g.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Screen pixels (x, y) and z as distance in front of the camera, to world space.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            float nx = p.x / Screen.width * 2f - 1f;
            float ny = p.y / Screen.height * 2f - 1f;
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3(nx * halfH * aspect, ny * halfH, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }
}
