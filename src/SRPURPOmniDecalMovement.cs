using UnityEngine;

[ExecuteInEditMode]
public class SRPURPOmniDecalMovement : MonoBehaviour
{
    Transform m_transform;
    Vector3 m_speed = new Vector3(0.0f, 0.0f, 1.0f);

    void Awake()
    {
        m_transform = transform;
    }

    void Update()
    {
        m_transform.position += Time.deltaTime * m_speed;
        // Moves along z at 1 unit per second and turns back toward 0 once |z| passes 2, so it
        // oscillates about world z = 0. It also runs in edit mode.
        if (Mathf.Abs(m_transform.position.z) > 2.0f && m_transform.position.z * m_speed.z > 0) m_speed = -m_speed;
    }
}
