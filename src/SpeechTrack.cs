/*
 * Timeline track that accepts SpeechClip clips and mixes them through a SpeechTrackMixer with one
 * input per clip.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackClipType(typeof(SpeechClip))]
public class SpeechTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<SpeechTrackMixer>.Create(graph, inputCount);
    }
}
