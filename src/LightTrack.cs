/*
 * Timeline track that binds to a Light and accepts only LightClip clips. It builds a
 * LightMixerBehaviour mixer with one input per clip, which blends those clips into the bound
 * light.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(1f, 0.8482758f, 0f)]
[TrackClipType(typeof(LightClip))]
[TrackBindingType(typeof(Light))]
public class LightTrack : TrackAsset
{
    public override Playable CreateTrackMixer (PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<LightMixerBehaviour>.Create(graph, inputCount);
    }
    
    public override void GatherProperties(PlayableDirector director, IPropertyCollector driver)
    {
        base.GatherProperties(director, driver);
    }
}
