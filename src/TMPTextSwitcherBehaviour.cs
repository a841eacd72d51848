/*
 * Values for one text clip: the string, its color and its font size, which default to white and
 * 14.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class TMPTextSwitcherBehaviour : PlayableBehaviour
{
    public string text;
    public Color color = Color.white;
    public float fontSize = 14;
}
