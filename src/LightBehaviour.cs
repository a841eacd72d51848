/*
 * Holds one light clip's color and intensity, which the light mixer weights and sums.
 */
using UnityEngine;

[System.Serializable]
public class LightBehaviour : UnityEngine.Playables.PlayableBehaviour
{
    public Color color;
    public float intensity;
}
