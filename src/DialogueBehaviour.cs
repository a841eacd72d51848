/*
 * Per-clip dialogue data copied in from DialogueClip, with a played flag that the mixer sets so
 * each clip's lines start only once.
 */
using UnityEngine;
using UnityEngine.Playables;

public class DialogueBehaviour : PlayableBehaviour
{
    public string CharacterName;
    public string[] dialogue;
    public bool waitPlayerInput;

    bool clipPlayed;

    public void SetPlayed(bool played)
    {
        clipPlayed = played;
    }

    public bool WasPlayed()
    {
        return clipPlayed;
    }
}
