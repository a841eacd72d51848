/*
 * Eases this object toward the target's position plus offset on every physics step, while keeping
 * its own z unchanged.
 */
using System;
using UnityEngine;
using NaughtyAttributes;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    [Range(1, 10)]
    public float smoothFactor;

    void FixedUpdate() {
        Follow();

    }

    void Follow(){
        Vector3 targetPosition = target.position + offset;

        // With smoothFactor 5 and fixedDeltaTime 0.02, t is 0.1, so each step covers a tenth of
        // the remaining gap.
        Vector3 smoothPosition = Vector3.Lerp(transform.position, targetPosition, smoothFactor * Time.fixedDeltaTime);

        transform.position = new Vector3(smoothPosition.x, smoothPosition.y, transform.position.z);
    }
}
