/*
 * Serializable light settings carried by a Timeline clip: colour, intensity, bounce intensity and
 * range.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class LightControlBehaviour : PlayableBehaviour
{
    public Color  color = Color.white;
    public float  intensity = 1f;
    public float  bounceIntensity = 1f;
    public float  range = 10f;
}
