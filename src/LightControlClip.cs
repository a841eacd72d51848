/*
 * Timeline clip asset that builds its playable from its template settings and reports support for
 * blending between overlapping clips.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class LightControlClip : PlayableAsset, ITimelineClipAsset
{
    public LightControlBehaviour template = new LightControlBehaviour ();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.Blending; }
    }

    public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
    {
        // Create copies the template, so each playable gets its own settings.
        return ScriptPlayable<LightControlBehaviour>.Create (graph, template);
    }
}
