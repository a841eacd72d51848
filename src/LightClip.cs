/*
 * Timeline clip asset for light clips. Each playable it creates runs a LightBehaviour built from
 * the serialized template, and overlapping clips may blend.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class LightClip : PlayableAsset, ITimelineClipAsset
{
    public LightBehaviour template = new LightBehaviour ();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.Blending; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<LightBehaviour>.Create (graph, template);
    }
}
