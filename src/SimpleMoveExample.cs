/*
 * Wanders the object around its starting point. Each frame it moves part way toward a random
 * target, and once it is within 0.1 units it picks a new target inside the BoundingVolume box
 * around the start.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour
{
    public Vector3 BoundingVolume = new Vector3(3.0f, 1.0f, 3.0f);
    public float Speed = 10.0f;

    private Vector3 m_previous;
    private Vector3 m_target;
    private Vector3 m_originalPosition;

    // Use this for initialization
    void Start()
    {
        m_originalPosition = transform.position;
        m_previous = transform.position;
        m_target = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Interpolates from last frame's position with t = Time.deltaTime * Speed (0.016 * 10 =
        // 0.16 at 60 fps), so each step covers a fraction of what remains and the object slows
        // near the target.
        transform.position = Vector3.Slerp(m_previous, m_target, Time.deltaTime * Speed);
        m_previous = transform.position;

        if (Vector3.Distance(m_target, transform.position) < 0.1f)
        {
            // A random step of 0.7 to 4 units is clamped per axis; with start x 0 and
            // BoundingVolume.x 3, the target x stays within -3..3.
            m_target = transform.position + Random.onUnitSphere * Random.Range(0.7f, 4.0f);
            m_target.Set(
                Mathf.Clamp(m_target.x, m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x),
                Mathf.Clamp(m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y),
                Mathf.Clamp(m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z));
        }
    }
}
