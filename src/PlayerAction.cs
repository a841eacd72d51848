/*
 * Two plain data holders: a timed player action with momentum, and a transform's stored position
 * and rotation.
 */
using UnityEngine;
using DG.Tweening;
using FMODUnity;
public class PlayerAction 
{
    public P_Action action;
    public double actionTime;
    public float momentum;
}

public class PlayerTransformDefaultPosition
{
    public Transform obj;
    public Vector3 pos;
    public Quaternion rot;
}
