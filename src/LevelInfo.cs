/*
 * Declares no members, so attaching it adds no behaviour of its own.
 */
using UnityEngine;
using FMODUnity;

public class LevelInfo : MonoBehaviour
{
}
