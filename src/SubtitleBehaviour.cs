/*
 * Per-clip subtitle text and input flag, copied in from SubtitleClip.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SubtitleBehaviour : PlayableBehaviour
{
    public string subtitleText;
    public bool waitPlayerInput;
}
