/*
 * Timeline clip asset that allows blending. Each playable it creates runs a
 * TMPTextSwitcherBehaviour with zero inputs, built from the serialized template.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class TMPTextSwitcherClip : PlayableAsset, ITimelineClipAsset
{
    public ClipCaps clipCaps => ClipCaps.Blending;
    
    public TMPTextSwitcherBehaviour template = new TMPTextSwitcherBehaviour();

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<TMPTextSwitcherBehaviour>.Create(graph, template, 0);
    }
}
