/*
 * Per-clip speech data copied in from SpeechClip. The mixer uses its played and erased flags so
 * that each clip shows its text once and clears it once after the playhead leaves.
 */
using UnityEngine;
using UnityEngine.Playables;
using FMODUnity;

public class SpeechBehaviour : PlayableBehaviour
{
    public string TextMessage;
    public bool PlaySound;
    public EventReference TextAudio;
    public SpeechType Type;

    bool clipPlayed;
    bool clipErased;

    public void SetPlayed(bool played)
    {
        clipPlayed = played;
    }

    public void SetErased(bool erased)
    {
        clipErased = erased;
    }

    public bool WasPlayed()
    {
        return clipPlayed;
    }

    public bool WasErased()
    {
        return clipErased;
    }
}
