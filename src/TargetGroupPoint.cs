/*
 * Empty marker component that TargetGroupBounds adds to children that lack it.
 */
using UnityEngine;

public class TargetGroupPoint : MonoBehaviour
{
}
