/*
 * Spins each listed transform about z in proportion to the TrackMover's speed: toward Vector3.back
 * when moving right, toward Vector3.forward otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(TrackMover))]
public class TrackObjectMoverRotating : MonoBehaviour
{
    private TrackMover tm;
    public Transform[] ObjectToRotate = new Transform[0];

    [Range(0, 100)]
    public int SpeedMultiplier = 1;
    private Vector2 vel = Vector2.zero;
    private Vector3 rot = Vector3.zero;
    void Start()
    {
        tm = GetComponent<TrackMover>(); 
    }

    void Update()
    {
        vel = tm.getVelocity();
        if (vel == Vector2.zero) return;
        if (ObjectToRotate.Length == 0) return;
        // At speed 2, SpeedMultiplier 5 and 60 fps, each object turns about 2 * 5 / 60 ≈ 0.17
        // degrees per frame.
        if(vel.x > 0)
            rot = (Vector3.back * Time.deltaTime) * (tm.getVelocity().magnitude * SpeedMultiplier);
        else rot = (Vector3.forward * Time.deltaTime) * (tm.getVelocity().magnitude * SpeedMultiplier);
        foreach (Transform obj in ObjectToRotate)
        {
            obj.Rotate(rot);
        }
    }
}
