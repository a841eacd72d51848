/*
 * Holds three inspector flags named save, load and reset; activate has an empty body.
 */
using UnityEngine;

public class GameSaver : MonoBehaviour {

    public bool save = false;
    public bool load = false;
    public bool reset = false;

    public void activate()
    {
    }
}
