// Stand-in for the rope asset's Rope component: a plain marker; its segments are child objects (child 0 carries a Rigidbody2D).
using UnityEngine;

public class Rope : MonoBehaviour
{
}
