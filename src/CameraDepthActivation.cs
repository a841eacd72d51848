/*
 * On Start, adds Depth to the camera's depth texture modes and keeps any flags already set.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraDepthActivation : MonoBehaviour
{
    void Start()
    {
        GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
    }
}
