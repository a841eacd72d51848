/*
 * Holds one speaker name and their lines as serializable data, with each line edited in a
 * multi-line text area.
 */
using UnityEngine;


[System.Serializable]

public class Dialogue
{
    public string name;

    [TextArea(3, 10)]
    public string[] sentences;
}
