/*
 * Editor-style free-look camera that acts only while Left Alt is held. Left drag orbits by adding
 * to yaw and pitch, middle drag pans in the camera's own plane, right drag's horizontal motion
 * dollies forward and back, and the scroll wheel dollies too.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] private float lookSpeedH = 2f;
    [SerializeField] private float lookSpeedV = 2f;
    [SerializeField] private float zoomSpeed = 2f;
    [SerializeField] private float dragSpeed = 3f;

    // Internal Variables
    private float yaw = 0.0f;
    private float pitch = 0.0f;

    void Start()
    {
        // Seeding yaw and pitch from the starting rotation keeps the first orbit from snapping the
        // camera to zero angles.
        yaw = transform.eulerAngles.y;
        pitch = transform.eulerAngles.x;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetMouseButton(0))
            {
                yaw += lookSpeedH * Input.GetAxis("Mouse X");
                pitch -= lookSpeedV * Input.GetAxis("Mouse Y");

                // Roll is forced to zero, so orbiting never tilts the view sideways.
                transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
            }

            if (Input.GetMouseButton(2))
            {
                // Moves against the mouse, so the scene appears to follow the cursor, at a speed
                // scaled by frame time.
                transform.Translate(-Input.GetAxisRaw("Mouse X") * Time.deltaTime * dragSpeed, -Input.GetAxisRaw("Mouse Y") * Time.deltaTime * dragSpeed, 0);
            }

            if (Input.GetMouseButton(1))
            {
                this.transform.Translate(0, 0, Input.GetAxisRaw("Mouse X") * zoomSpeed * (0.07f), Space.Self);
            }

            this.transform.Translate(0, 0, Input.GetAxis("Mouse ScrollWheel") * zoomSpeed, Space.Self);
        }
    }
}
