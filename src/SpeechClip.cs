/*
 * Timeline clip asset for an overlay speech line, holding a side type, the message and an optional
 * FMOD sound event. Its playable carries these values in a SpeechBehaviour.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Playables;
using FMODUnity;

public class SpeechClip : PlayableAsset
{
    public SpeechType Type;

    public string TextMessage;

    public bool PlaySound;
    /// <summary>
    /// The inspector shows the event field only while PlaySound is ticked.
    /// </summary>
    [ShowIf(nameof(PlaySound))]
    public EventReference TextAudio;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        ScriptPlayable<SpeechBehaviour> playable = ScriptPlayable<SpeechBehaviour>.Create(graph);
        SpeechBehaviour Speech = playable.GetBehaviour();

        Speech.TextMessage = TextMessage;
        Speech.PlaySound = PlaySound;
        Speech.TextAudio = TextAudio;
        Speech.Type = Type;

        return playable;
    }
}
