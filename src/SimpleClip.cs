/*
 * Timeline clip asset whose playables run a SimpleBehaviour built from the serialized template
 * with zero inputs. ClipCaps.None turns off blending and the other clip features.
 */
using UnityEngine.Playables;
using UnityEngine;
using UnityEngine.Timeline;

[System.Serializable]
public class SimpleClip : PlayableAsset, ITimelineClipAsset
{
    public SimpleBehaviour template = new SimpleBehaviour ();

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<SimpleBehaviour>.Create (graph, template, 0);
    }

    public ClipCaps clipCaps {
        get { return ClipCaps.None; }
    }
}
