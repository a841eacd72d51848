using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

/// <summary>
/// Timeline clip of a TimeMachineTrack: a marker, a jump to a marker or a time, or a pause.
/// </summary>
[System.Serializable]
public class TimeMachineClip : PlayableAsset, ITimelineClipAsset
{
    public TimeMachineBehaviour.TimeMachineAction action;
    public string markerLabel = "";
    public string markerToJumpTo = "";
    public float timeToJumpTo = 0f;
    public ExposedReference<ConditionChecker> condition;

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<TimeMachineBehaviour>.Create(graph);
        TimeMachineBehaviour behaviour = playable.GetBehaviour();
        behaviour.action = action;
        behaviour.markerToJumpTo = markerToJumpTo;
        behaviour.timeToJumpTo = timeToJumpTo;
        behaviour.condition = condition.Resolve(graph.GetResolver());
        return playable;
    }
}
